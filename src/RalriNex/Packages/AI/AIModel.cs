/*
 * Asset holding a think interval; its GetBehaviour always returns null.
 */
using UnityEngine;

namespace RalriNex.Packages.AI
{
    [CreateAssetMenu(menuName = "Game/AIModel")]
    public class AIModel : ScriptableObject
    {
        public float ThinkInterval;

        public AIBehaviourModel GetBehaviour()
        {
            return null;
        }

        
    }
}
