using System;
using Assets.Game.Scripts.Enums;
using UnityEngine;


namespace Game.Scripts.Controllers
{
    [Serializable]
    public struct MedalData
    {
        public Sprite Icon;
        public string PlaceHolderText;
    }

    [Serializable]
    public struct MedalDictionary
    {
        public Rank Rank;
        public MedalData Data;
    }
}
