/*
 * Declares an abstract MonoBehaviour base with no members of its own.
 */
using UnityEngine;

namespace RalriNex.Packages.AI.Interfaces
{
    public abstract class Player : MonoBehaviour
    {
    }
}
