/*
 * Exception raised when a min or max lookup asks for a non-numeric type.
 */
using System;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class CustomStatException : Exception
    {
        public CustomStatException(Type type) : base($"Given Type: {type.Name} is NOT numerical")
        {}
    }
}
