/*
 * Abstract ScriptableObject asset that returns a value of type T for a given agent.
 */
using RalriNex.Packages.AI.Interfaces;
using UnityEngine;

namespace RalriNex.Packages.AI.Logics
{
    public abstract class AIPicker<T> : ScriptableObject
    {
        public abstract T Get(IAIAgent player);
    }
}
