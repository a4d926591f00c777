// Stand-in for the app-store billing service: lets the test project reach AppStore.Answer.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]
