/*
 * Serializable pairs tying an InformationType to a sprite or a message; nothing here stops two
 * entries sharing one type.
 */
using System;
using Assets.Game.Scripts.Enums;
using UnityEngine;

namespace Game.Scripts.UI.Elements
{
    [Serializable]
    internal struct InformationImagesDictionary
    {
        public InformationType Type;
        public Sprite Sprite;
    }

    [Serializable]
    internal struct InformationMessagesDictionary
    {
        public InformationType Type;
        public string Message;
    }
}
