namespace RalriNex.Packages.AI.Interfaces
{
    // The character an AI brain drives.
    public interface IAIAgent
    {
    }
}
