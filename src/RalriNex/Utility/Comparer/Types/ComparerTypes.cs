/*
 * Non-generic, serializable subclasses of Comparer fixed to float, int, long and string, so each
 * can be declared directly as a field type.
 */
using System;

namespace RalriNex.Utility.Comparer.Types {
    [Serializable]
    public class FloatComparer: Comparer<float>
    {
    }
    
    [Serializable]
    public class IntComparer: Comparer<int>
    {
    }
    
    [Serializable]
    public class LongComparer: Comparer<long>
    {
    }
    
    [Serializable]
    public class StringComparer: Comparer<string>
    {
    }
}
