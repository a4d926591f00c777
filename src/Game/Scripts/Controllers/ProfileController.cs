/*
 * Builds the settings popup parameters once game data has loaded and saves the player's
 * leaderboard name and profile picture index.
 */
using Game.Scripts;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using LeaderboardSystem.Variations.HR.Models;
using LitJson;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using TMPro;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class ProfileController : MonoBehaviour
    {
        private string _policyUrl = "https://www.google.com";
        
        private LeaderboardDataHR _profileData;
        private SettingsParams _params;

        private void Awake()
        {
            GameController.Instance.DoAfterDataLoaded(Initialize);
        }

        private void Initialize()
        {
            _params = new SettingsParams(this, _policyUrl, "SettingsPopup");
        }

        public void SaveProfileInformation(string username, int pictureIndex)
        {
            // A null or empty name keeps the previous one, while the picture index is always
            // saved.
            if (username != null && username != "") LeaderboardDataHR.Instance.PlayerName = username;
            LeaderboardDataHR.Instance.ProfilePicture = pictureIndex;
        }

        public void OpenSettingsPopup()
        {
            // _params is set only after data loading has run Initialize.
            Nav.Popup.Register(_params);
        }
    }
}
