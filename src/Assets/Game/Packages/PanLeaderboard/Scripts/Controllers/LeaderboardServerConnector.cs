/*
 * Fetches leaderboard setup from a server once the HR leaderboard controller exists, caches the
 * returned initial rankings in PlayerPrefs under "initRankJson", then pushes reward data and hands
 * the parsed leaderboards to that controller. The constructor starts the fetch coroutine;
 * Initialize sets _initialized and raises Initialized, which DoAfterInitialized uses for callers
 * that arrive before setup. GetRankingList and IncreaseScore both hand null to their callbacks
 * until that flag is set. Rankings come from the in-memory Leaderboards list when its first entry
 * has ranking data, otherwise from the cached JSON, which UpdateLocalRank rewrites from the
 * current list.
 */
using System;
using Assets.Game.Packages.PanUserSystem.Scripts.Services;
using Game.Scripts.Models;
using LeaderboardSystem.Models.DTO;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;
using Game.Packages.PanTypeManager.Scripts;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Game.Scripts.Controllers;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Models;
using LeaderboardSystem.Variations.HR.Controllers;
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.PanRewards.Controllers;
using Dranolio.Plugins.Utility;
using CalreTroPackages.RocketUtils.Runtime;
using RocketCoroutine;
using RocketLog;
using RocketUtils;
using UnityEngine.Networking;

namespace Assets.Game.Packages.PanLeaderboard.Scripts.Controllers
{
    public partial class LeaderboardServerConnector : Singleton<LeaderboardServerConnector>
    {
        public object PanTypeManager { get; private set; }

        public static event Action<LeaderboardCollectionDTO> Initialized;

        private const string Separator = ",";

        /// <summary>
        /// Set only by Initialize once a "leaderboards" entry is parsed; it blocks a second
        /// initialization and gates GetRankingList, IncreaseScore and DoAfterInitialized.
        /// </summary>
        private bool _initialized = false;
        private LeaderboardCollectionDTO _leaderboardCollectionInfo;

        private static readonly RocLog Log = new RocLog("LeaderboardServerConnector", DebugLevels.Debug);
        /// <summary>
        /// Static and shared: Initialize replaces it with the HR controller's own list, and
        /// UpdateLocalRank replaces it with whatever list it is given.
        /// </summary>
        public static List<Leaderboard> Leaderboards = new List<Leaderboard>();

        private string _serverUrl;
        /// <summary>
        /// Keeps its earlier value when the stored PlayerPrefs string is empty.
        /// </summary>
        private string initRankJson;

        public LeaderboardServerConnector()
        {
            // Trimming the trailing slash lets the request paths below start with "/" without
            // doubling it; a null ServerUrl stays null.
            _serverUrl = LeaderboardSystem.Game.Models.LeaderboardConfig.Instance.ServerUrl?.TrimEnd('/');
            // The fetch begins as soon as the singleton is constructed.
            CoroutineController.StartCoroutine(FetchInit());
        }

        private IEnumerator FetchInit()
        {
            // Initialize calls SetLeaderboardCollection on this controller, so the request is held
            // back until the controller exists.
            yield return new WaitUntil(() => LeaderboardControllerHR.Instance != null);

            var www = UnityWebRequest.Get($"{_serverUrl}/leaderboard/init?playerId={GameController.Instance.PlayerId}");
            // Timeout is in seconds.
            www.timeout = 10;
            yield return www.SendWebRequest();

            // Any status other than 200, including a timeout, stops here, so _initialized stays
            // false and handlers added by DoAfterInitialized remain subscribed.
            if (www.responseCode != 200)
            {
                Log.Error($"Init request failed. Response Code: {www.responseCode} {www.error}");
                yield break;
            }

            var parameters = JsonMapper.ToObject<Dictionary<string, object>>(www.downloadHandler.text);
            // The cache is written before Initialize runs, so GetRankingList can fall back to it;
            // the dictionary indexer throws if the response lacks "initRankJson".
            PlayerPrefs.SetString("initRankJson", parameters["initRankJson"] as string);
            Initialize(parameters);
            // Runs even when Initialize returned early because leaderboards are disabled or
            // already initialized.
            PanRewardsController.NotifyRewards();
        }

        /// <summary>
        /// Initializes the leaderboard configuration.
        /// </summary>
        /// <param name="parameters">Parameters provided for leaderboard initialization.</param>
        private void Initialize(Dictionary<string, object> parameters)
        {
            void RemoteSettingsInitialize()
            {
                // An early return here also skips pushing reward data.
                if (!LeaderboardSystem.Game.Models.LeaderboardConfig.Instance.LeaderboardEnabled || _initialized) return;

                if (parameters.ContainsKey("rewards"))
                {
                    Dranolio.Plugins.PanRewards.Controllers.PanRewardsController.Rewards.PushRewardData(parameters["rewards"].ToString());
                }

                if (parameters.ContainsKey("leaderboards"))
                {
                    // The raw leaderboards string is wrapped under a "leaderboards" key by
                    // PanJsonUtility before JsonUtility parses it into the collection DTO.
                    var collectionInfo =
                        JsonUtility.FromJson<LeaderboardCollectionDTO>(PanJsonUtility.WrapAsObject("leaderboards",
                            parameters["leaderboards"] as string));
                    foreach (var lb in collectionInfo.Leaderboards)
                    {
                        Log.Info(
                            $"<color=yellow>Incoming LB id:{lb.Id}, mode: {lb.Mode}, Expires:{lb.ExpiresOn.FromUnixTimestamp().ToString("G", CultureInfo.InvariantCulture)}</color>");
                    }

                    // The region is only read when a "leaderboards" entry is present.
                    if (parameters.ContainsKey("countryCode"))
                    {
                        LeaderboardDataHR.Instance.Region = parameters["countryCode"] as string;
                    }

                    LeaderboardControllerHR.Instance.SetLeaderboardCollection(collectionInfo.Leaderboards);

                    // The shared static list now refers to the controller's own list rather than a
                    // copy made here.
                    Leaderboards = LeaderboardControllerHR.Instance._leaderboards;

                    _leaderboardCollectionInfo = collectionInfo;
                    // The flag is set before the event fires, so a handler that calls
                    // GetRankingList or IncreaseScore is not refused.
                    _initialized = true;
                    Initialized?.Invoke(_leaderboardCollectionInfo);
                }
            }

            RemoteSettingsInitialize();
        }

        /// <summary>
        /// Performs an action after the leaderboard connector is initialized.
        /// </summary>
        /// <param name="action">The action to be performed after initialization.</param>
        public void DoAfterInitialized(Action<LeaderboardCollectionDTO> action)
        {
            // Already initialized: the action runs immediately and synchronously with the stored
            // collection.
            if (_initialized)
            {
                action(_leaderboardCollectionInfo);
                return;
            }

            // The handler unsubscribes itself, so each action runs at most once.
            void EventHandler(LeaderboardCollectionDTO collectionInfo)
            {
                action(collectionInfo);
                Initialized -= EventHandler;
            }

            Initialized += EventHandler;
        }

        public void UpdateLocalRank(List<Leaderboard> leaderboards)
        {
            Leaderboards = leaderboards;

            // Only the first entry is checked for ranking data; when it has none the list is still
            // replaced but the cache is left as it was.
            if (Leaderboards.Count > 0 && Leaderboards[0].RankingData != null)
            {
                List<LeaderboardRankingDTO> leaderboardRankings = new List<LeaderboardRankingDTO>();
                foreach (Leaderboard leaderboard in leaderboards)
                {
                    leaderboardRankings.Add(leaderboard.ToRankingDto());
                }

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("leaderboards", leaderboardRankings);
                // Stored as {"leaderboards":[...]}, the same top-level key GetRankingList reads
                // back from the cache.
                PlayerPrefs.SetString("initRankJson", JsonMapper.ToJson(parameters));
            }
        }

        /// <summary>
        /// Retrieves a list of leaderboard rankings.
        /// </summary>
        /// <param name="onDataLoad">The callback to be invoked when the leaderboard data is loaded as DTO data.</param>
        /// <param name="leaderboardIds">The IDs of the leaderboards to retrieve rankings for.</param>
        /// <returns>An enumerator to be used in a coroutine.</returns>
        public IEnumerator GetRankingList(Action<LeaderboardRankingDTO[]> onDataLoad, params int[] leaderboardIds)
        {
            if (!_initialized)
            {
                onDataLoad?.Invoke(null);
                yield break;
            }

            try
            {
                // In-memory path: one DTO per leaderboard in list order, with no cache read.
                if (Leaderboards.Count > 0 && Leaderboards[0].RankingData != null)
                {
                    LeaderboardRankingDTO[] rankingDtos = new LeaderboardRankingDTO[Leaderboards.Count];
                    int i = 0;
                    foreach (var leaderboard in Leaderboards)
                    {
                        rankingDtos[i++] = leaderboard.ToRankingDto();
                    }

                    onDataLoad?.Invoke(rankingDtos);
                    yield break;
                }

                string fetched = PlayerPrefs.GetString("initRankJson");
                if (fetched != null && fetched.Length > 0)
                {
                    // Every "PlayerProfile" occurrence in the cached text is renamed to
                    // "playerData" before parsing.
                    initRankJson = fetched.Replace("PlayerProfile", "playerData");
                }

                var rankingCollectionInfo =
                    JsonUtility.FromJson<LeaderboardRankingCollectionDTO>(initRankJson);

                Log.Info(
                    $"<color=yellow>Getting ranking lists for {rankingCollectionInfo.Leaderboards.Length} leaderboards.</color>");

                foreach (var leaderboard in rankingCollectionInfo.Leaderboards)
                {
                    Log.Info(
                        $"<color=yellow>Leaderboard {leaderboard.leaderboardId}, player count: {leaderboard.players.Length}</color>");
                }

                onDataLoad?.Invoke(rankingCollectionInfo.Leaderboards);
            }
            catch
            {
                // Any exception while parsing or logging, such as a missing Leaderboards array,
                // ends with a null callback.
                Log.Error($"<color=yellow>Get Ranking List request failed.");
                onDataLoad?.Invoke(null);
            }
        }

        /// <summary>
        /// Increases the score of multiple leaderboards by a specified delta score.
        /// </summary>
        /// <param name="onRankChange">The callback to be invoked with the updated IncreaseScoreDTO objects.</param>
        /// <param name="deltaScore">The amount by which to increase the score.</param>
        /// <param name="leaderboardIds">The IDs of the leaderboards to increase the score for.</param>
        /// <returns>An IEnumerator object for use in coroutines.</returns>
        public IEnumerator IncreaseScore(Action<IncreaseScoreDTO[]> onRankChange, long deltaScore,
            params int[] leaderboardIds)
        {
            if (!_initialized)
            {
                onRankChange?.Invoke(null);
                yield break;
            }

            var form = new WWWForm();
            form.AddField("playerId", GameController.Instance.PlayerId.ToString());
            // Ids are sent as one comma-separated field, for example "3,7,12".
            form.AddField("leaderboards", GetUpdateIdRequest(leaderboardIds));
            // The player profile goes in already serialized, as provided by LeaderboardDataHR.
            form.AddField("playerData", LeaderboardDataHR.Instance.SerializedPlayerProfile);
            form.AddField("deltaScore", deltaScore.ToString());
            // The using declaration disposes the request when the coroutine finishes or stops.
            using var www = UnityWebRequest.Post($"{_serverUrl}/leaderboard/increaseScore", form);
            // These two settings send the form body in a single block with a Content-Length and
            // without an Expect: 100-continue handshake.
            www.chunkedTransfer = false;
            www.useHttpContinue = false;
            www.timeout = 10;

            Log.Info(
                $"<color=yellow>Sending IncreaseScore request for {string.Join(",", leaderboardIds)}</color>");

            yield return www.SendWebRequest();

            // Failed or timed-out requests give the callback null.
            if (www.responseCode != 200)
            {
                onRankChange?.Invoke(null);
                yield break;
            }

            Log.Debug($"<color=yellow>Get Ranking List request succeed\n" +
                      $"Response Code: {www.responseCode}\n" +
                      $"Result: {www.downloadHandler.text}</color>");

            // The response body is wrapped under "leaderboards" so it parses as
            // IncreaseScoreResponseDTO.
            var resultString = PanJsonUtility.WrapAsObject("leaderboards", www.downloadHandler.text);
            try
            {
                var response = JsonUtility.FromJson<IncreaseScoreResponseDTO>(resultString);
                Log.Info(
                    $"<color=yellow>Increase score response came for {string.Join(",", response.Leaderboards.Select(x => x.leaderboardId))}</color>");
                onRankChange?.Invoke(response.Leaderboards);
            }
            catch (Exception e)
            {
                Log.Error($"<color=yellow>IncreaseScore response is invalid\n" +
                          $"Response Code: {www.responseCode}\n" +
                          $"Result: {www.downloadHandler.text}</color>");
                Log.Error($"Error message: {e.Message}");
                onRankChange?.Invoke(null);
            }
        }

        /// <summary>
        /// Joins ids with Separator, with no trailing comma: [3, 7, 12] gives "3,7,12", [5] gives
        /// "5" and an empty array gives "".
        /// </summary>
        private string GetUpdateIdRequest(int[] leaderboardIds)
        {
            string ids = "";
            for (var i = 0; i < leaderboardIds.Length; i++)
            {
                ids += leaderboardIds[i];
                if (i < leaderboardIds.Length - 1)
                {
                    ids += Separator;
                }
            }

            return ids;
        }
    }
}
