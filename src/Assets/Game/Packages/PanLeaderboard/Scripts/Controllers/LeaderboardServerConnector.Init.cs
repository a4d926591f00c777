using System.Collections;
using System.Collections.Generic;
using Dranolio.Plugins.PanRewards.Controllers;
using Game.Scripts.Controllers;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Variations.HR.Controllers;
using LitJson;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Game.Packages.PanLeaderboard.Scripts.Controllers
{
    public partial class LeaderboardServerConnector
    {
        public LeaderboardServerConnector()
        {
            _serverUrl = LeaderboardConfig.Instance.ServerUrl?.TrimEnd('/');
            CoroutineController.StartCoroutine(FetchInit());
        }

        private IEnumerator FetchInit()
        {
            yield return new WaitUntil(() => LeaderboardControllerHR.Instance != null);

            var www = UnityWebRequest.Get($"{_serverUrl}/leaderboard/init?playerId={GameController.Instance.PlayerId}");
            www.timeout = 10;
            yield return www.SendWebRequest();

            if (www.responseCode != 200)
            {
                Log.Error($"Init request failed. Response Code: {www.responseCode} {www.error}");
                yield break;
            }

            var parameters = JsonMapper.ToObject<Dictionary<string, object>>(www.downloadHandler.text);
            PlayerPrefs.SetString("initRankJson", parameters["initRankJson"] as string);
            Initialize(parameters);
            PanRewardsController.NotifyRewards();
        }
    }
}
