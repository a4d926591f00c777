/*
 * Nineteen countries for a profile, alphabetical and numbered from zero; inserting a name
 * renumbers every later member.
 */
namespace RalriNex.Packages.InGameProfile.Enums
{
    public enum Nationality
    {
        Brazil,
        China,
        Finland,
        France,
        Germany,
        Israel,
        Italy,
        Japan,
        Mexico,
        Netherlands,
        Poland,
        Portugal,
        Russia,
        SaudiArabia,
        SouthKorea,
        Spain,
        Turkey,
        UnitedKingdom,
        UnitedStates
    }
}
