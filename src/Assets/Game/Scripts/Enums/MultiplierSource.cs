namespace Assets.Game.Scripts.Enums
{
    public enum MultiplierSource
    {
        Shuffle,
        Combo,
        Balloon
    }
}
