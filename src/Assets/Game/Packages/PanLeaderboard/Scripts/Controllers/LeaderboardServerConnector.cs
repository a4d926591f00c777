using System;
using Assets.Game.Packages.PanUserSystem.Scripts.Services;
using Game.Scripts.Models;
using LeaderboardSystem.Models.DTO;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;
using Game.Packages.PanTypeManager.Scripts;

namespace Assets.Game.Packages.PanLeaderboard.Scripts.Controllers
{
    public partial class LeaderboardServerConnector : Singleton<LeaderboardServerConnector>
    {
        public object PanTypeManager { get; private set; }

        public static event Action<LeaderboardCollectionDTO> Initialized;

        private const string Seperator = ",";

        private bool _initialized = false;
        private LeaderboardCollectionDTO _leaderboardCollectionInfo;
    }
}
