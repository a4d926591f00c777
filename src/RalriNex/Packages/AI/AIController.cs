/*
 * Scene-wide singleton that holds a passable mask and a table of named float-producing parameters,
 * created empty in OnAwake. It also counts a cooldown timer down by frame time while the timer is
 * positive. The last step can leave it slightly below zero.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.AI.Logics;
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Packages.AI
{
    public class AIController : SingletonBehaviour<AIController>
    {
        public int PassableMask;

        public delegate float AIParam();

        public Dictionary<string, AIParam> Parameters;

        private float _howlCooldownTimer = 0;

        protected override void OnAwake()
        {
            Parameters = new Dictionary<string, AIParam>();
        }
        private void OnDestroy()
        {
        }
        private void Update()
        {
            if(_howlCooldownTimer > 0)
            {
                _howlCooldownTimer -= Time.deltaTime;
            }
        }
    }
}
