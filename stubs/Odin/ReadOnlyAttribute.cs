// Stand-in for Odin Inspector (Sirenix.OdinInspector): editor-only attribute, no run-time effect.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}
