/*
 * Serializable comparison rules: a Comparer stores a reference value and a condition, and Compare
 * checks an incoming value against it through ConditionComparer.
 */
using System;

namespace RalriNex.Utility.Comparer
{
    [Serializable]
    public class Comparer<TType> where TType: IComparable
    {
        [UnityEngine.SerializeField]
        public ConditionComparer CompareCondition;
        
        public TType _comparable;

        public bool Compare(TType value)
        {
            return CompareCondition.CheckCondition(value, _comparable);
        }
    }

    [Serializable]
    public class ConditionComparer
    {
        public NumberCompareConditionType CompareCondition;

        public bool CheckCondition(IComparable v1, IComparable v2)
        {
            // The incoming value is v1, so Greater means the argument exceeds the stored one: with
            // 10 stored, Compare(12) gets CompareTo 1 and passes Greater and GreaterOrEqual.
            var compareResult = v1.CompareTo(v2);
            
            switch (CompareCondition)
            {
                case NumberCompareConditionType.Greater:
                    return (compareResult == 1);
                case NumberCompareConditionType.GreaterOrEqual:
                    return (compareResult == 1 || compareResult == 0);
                case NumberCompareConditionType.Equals:
                    return (compareResult == 0);
                case NumberCompareConditionType.Lower:
                    return (compareResult == -1);
                case NumberCompareConditionType.LowerOrEqual:
                    return (compareResult == -1 || compareResult == 0);
            }

            // A condition that no case matches yields false.
            return false;
        }
    }
}
