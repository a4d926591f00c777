/*
 * Declares a merge callback taking a ball and a power-up flag, plus a mutable pair of integer
 * bounds.
 */
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.UI.Elements;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public delegate void MergedDelegate(BallBehaviour ball, bool comingFromPowerUp);
    
    public struct MinMaxPowerPair
    {
        public int minValue;
        public int maxValue;
    }
}
