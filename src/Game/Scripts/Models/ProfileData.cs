using System;

namespace Game.Scripts.Models
{
    // The player's profile as saved in PlayerPrefs "ProfileData" (JSON); nothing reads a field of it yet.
    [Serializable]
    public class ProfileData
    {
    }
}
