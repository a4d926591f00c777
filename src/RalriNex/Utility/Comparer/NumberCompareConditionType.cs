/*
 * Five number comparison operators, with Equals as the zero default.
 */
namespace RalriNex.Utility.Comparer
{
    public enum NumberCompareConditionType
    {
        Equals,
        Lower,
        LowerOrEqual,
        Greater,
        GreaterOrEqual,
    }
}
