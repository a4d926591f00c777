/*
 * Holds one string list; copying the struct still shares that same list.
 */
using System.Collections.Generic;

namespace Game.Scripts.Utility
{
    public struct Wrapper
    {
        public List<string> data;
    }
}
