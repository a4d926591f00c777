using UnityEngine;

namespace RalriNex.Packages.LevelSystem
{
    // Base of a level's root behaviour (the level prefab the game creates and destroys).
    public abstract class LevelBaseBehaviour : MonoBehaviour
    {
    }
}
