namespace Assets.Game.Scripts.Enums
{
    // Medal tier: (highest ball power - 1) / 10, one per 2048 tier; saved as an int.
    public enum Rank
    {
        None = 0
    }
}
