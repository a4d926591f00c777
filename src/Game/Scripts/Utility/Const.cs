/*
 * Declares an empty class with no fields, methods or behavior.
 */
using UnityEngine;

namespace Game.Scripts.Utility
{
    public class Const
    {
    }
}
