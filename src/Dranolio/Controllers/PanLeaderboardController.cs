/*
 * Keeps a set of leaderboards and the player's rankings in them, as a generic singleton base for
 * concrete controllers. SetLeaderboardCollection maps server DTOs into infos and Leaderboard
 * objects and records each mode's id in LeaderboardDataHR.LeagueIds. It then marks the controller
 * initialized, raises Initialized, and after the next fixed update asks the server for rankings.
 * Ranking refreshes and score increases each run as one keyed coroutine through
 * LeaderboardServerConnector. Each affected leaderboard is flagged Pending until
 * OnUpdateRankingList or OnIncreaseScore stores the result and clears the flag. GetLeaderboardData
 * waits for each requested leaderboard's ranking update before building LeaderboardParams, while
 * Update counts down each leaderboard's remaining time.
 */
using System;
using System.Collections;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Packages.PanLeaderboard.Scripts.Controllers;
using LeaderboardSystem.Game.Models;
using Dranolio.Plugins.PanLeaderboard.Models;
using RocketCoroutine;
using RocketLog;
using RocketUtils;

namespace Dranolio.Controllers
{
    public class PanLeaderboardController<T> : SingletonBehaviour<T> where T : MonoBehaviour
    {
        /// <summary>
        /// Static members of a generic class exist once per closed type, so each T has its own log
        /// tagged with its type name; the events and IsInitialized below are likewise per T.
        /// </summary>
        private static readonly RocLog Log = new RocLog(typeof(T).Name, DebugLevels.Debug);

        /// <summary>
        /// Raised from SetLeaderboardCollection after the leaderboards are built;
        /// DoAfterInitialized attaches a self-removing handler to it.
        /// </summary>
        public static event Action Initialized;

        /// <summary>
        /// Raised from Update in the frame a leaderboard's remaining time first reaches zero.
        /// </summary>
        public static event Action<Leaderboard> LeaderboardExpired;

        public static event Action LeaderboardsRefreshed;

        protected static bool IsInitialized { get; private set; }

        /// <summary>
        /// Every server call and GetLeaderboardData check this flag; subclasses can override it to
        /// add further conditions.
        /// </summary>
        public virtual bool IsEnabled => IsInitialized;

        /// <summary>
        /// Mapped infos in the same order as the DTOs; replaced on each InitializeLeaderboards
        /// call.
        /// </summary>
        protected LeaderboardInfo[] _leaderboardInfos;

        public void DoAfterInitialized(Action action)
        {
            // Already initialized: the action runs at once; otherwise it is deferred to the next
            // Initialized event.
            if (IsInitialized)
            {
                action();
                return;
            }
            
            // The handler removes itself, so the action runs once even if a later
            // SetLeaderboardCollection raises Initialized again.
            void EventHandler()
            {
                action();
                Initialized -= EventHandler;
            }

            Initialized += EventHandler;
        }

        public virtual void Initialize() { }

        public virtual void Dispose() { }
        
        #region Controller management
        
        public virtual void SetLeaderboardCollection(LeaderboardInfoDTO[] leaderboardCollectionInfo)
        {
            // Leaderboards are built before the flag is set and the event is raised, so
            // Initialized handlers see populated lists.
            InitializeLeaderboards(leaderboardCollectionInfo);
            IsInitialized = true;
            Initialized?.Invoke();
        }

        protected virtual void InitializeLeaderboards(LeaderboardInfoDTO[] leaderboardDTOs)
        {
            _leaderboardInfos = new LeaderboardInfo[leaderboardDTOs.Length];

            int i = 0;

            // Both collections are cleared first, so a repeated call replaces the previous
            // leaderboards instead of adding to them.
            LeaderboardDataHR.Instance.LeagueIds.Clear();
            _leaderboards.Clear();
            foreach (var info in leaderboardDTOs)
            {
                _leaderboardInfos[i] = PanTypeMapper.GetMapper<LeaderboardInfoDTO, LeaderboardInfo>().Map(info);

                var mode = _leaderboardInfos[i].Mode;
                var id= _leaderboardInfos[i].Id;
                
                // The last DTO with a given mode wins: DTOs with mode 2 and ids 10 then 11 leave
                // LeagueIds[2] = 11.
                if (!LeaderboardDataHR.Instance.LeagueIds.TryGetValue(mode, out _))
                {
                    LeaderboardDataHR.Instance.LeagueIds.Add(mode, id);
                }else{
                    LeaderboardDataHR.Instance.LeagueIds[mode] = id;
                }

                var leaderboard = new Leaderboard();
                // The subscription is in place before the info is applied.
                leaderboard.InitiallyExpired += OnLeaderboardInitiallyExpired;
                leaderboard.UpdateLeaderboard(_leaderboardInfos[i]);
                _leaderboards.Add(leaderboard);

                i++;
            }

            // Deferred because IsInitialized is only set after this method returns; run directly,
            // UpdateRankingList would fail the IsEnabled check and send nothing.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                var lbIds = new List<int>();
                foreach (var lb in _leaderboardInfos)
                {
                    lbIds.Add(lb.Id);
                }

                UpdateRankingList(lbIds.ToArray());
            });
        }

        /// <summary>
        /// Searches the local _leaderboards list by mode and returns the first match's id, or -1
        /// when no leaderboard has that mode.
        /// </summary>
        public int GetLeaderboardId(int mode)
        {
            foreach (var leaderboard in _leaderboards)
            {
                if (leaderboard.Data.Mode == mode)
                {
                    return leaderboard.Data.Id;
                }
            }

            return -1;
        }
        
        /// <summary>
        /// Same search by mode as GetLeaderboardId, returning the leaderboard itself or null.
        /// </summary>
        public Leaderboard GetLeaderboardByMode(int mode)
        {
            foreach (var leaderboard in _leaderboards)
            {
                if (leaderboard.Data.Mode == mode)
                {
                    return leaderboard;
                }
            }

            return null;
        }
        
        /// <summary>
        /// The result is aligned with ids; an unknown id leaves a null slot, and any exception logs
        /// its message and makes the whole call return null. GetLeaderboardData treats either case
        /// as a failure.
        /// </summary>
        public LeaderboardParams[] GetLeaderboardParams(params int[] ids)
        {
            var result = new LeaderboardParams[ids.Length];
            try
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    var leaderboard = GetLeaderboard(ids[i]);
                    if (leaderboard != null)
                    {
                        var param = new LeaderboardParams
                        {
                            Mode = leaderboard.Data.Mode,
                            RankingState = leaderboard.RankingState,
                            State = leaderboard.State
                        };

                        // Only live leaderboards with a loaded ranking get the detailed fields;
                        // the others carry just Mode, RankingState and State.
                        if (leaderboard.State == LeaderboardState.Live
                            && leaderboard.RankingState != RankingState.NotInitialized)
                        {
                            // common info
                            param.ExpireDateTime = leaderboard.Data.ExpiresOn;
                            param.PlayerIndex =
                                leaderboard.GetPlayerIndexById(SingletonBehaviour<GameController>.Instance.PlayerId);
                            param.PlayerPreviousRank = leaderboard.PlayerPreviousRank;
                            param.PromotionRank = leaderboard.Data.PromotionRank;
                            param.RelegationRank = leaderboard.Data.RelegationRank;
                            param.LeagueLevel = leaderboard.Data.Level;

                            var leaderboardEntryParams =
                                new List<LeaderboardEntryModel>(leaderboard.RankingData.Players.Length);

                            // Entries go through the virtual GetLeaderboardEntryParam so derived
                            // controllers can fill extra fields.
                            for (int j = 0; j < leaderboard.RankingData.Players.Length; j++)
                            {
                                leaderboardEntryParams.Add(GetLeaderboardEntryParam(leaderboard,
                                    leaderboard.RankingData.Players[j]));
                            }

                            param.LeaderboardEntryData = leaderboardEntryParams;
                        }

                        result[i] = param;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return null;
            }

            return result;
        }
        
        #endregion

        #region Rank update
        
        /// <summary>
        /// Built by InitializeLeaderboards and used by Update and the mode lookups; GetLeaderboard
        /// searches the connector's own list by id instead.
        /// </summary>
        public List<Leaderboard> _leaderboards = new List<Leaderboard>();
        /// <summary>
        /// Coroutine keys let IsCoroutineRunning detect a request that is already in flight.
        /// </summary>
        private string UpdateRankingsRoutineKey = "UpdateRankingListsRoutine";
        private string IncreaseScoreRoutineKey = "IncreaseScoreRoutine";
        private RocLog _log = new RocLog("PanLeaderboardController", DebugLevels.Debug);

        /// <summary>
        /// The default entry copies only the player's id, rank and score.
        /// </summary>
        protected virtual LeaderboardEntryModel GetLeaderboardEntryParam(Leaderboard leaderboard, LeaderboardProfile profile)
        {
            return new LeaderboardEntryModel
            {
                PlayerId = profile.PlayerId,
                PlayerRank = profile.Rank,
                PlayerScore = profile.Score
            };
        }

        protected void UpdateRankingList(params int[] leaderboardIds)
        {
            // Disabled or offline: nothing is requested, and ranking states are left unchanged for
            // a later call.
            if (!IsEnabled || !InternetConnectionController.HasConnection)
            {
                return;
            }

            // Only one ranking request runs at a time; a call made meanwhile is dropped, not
            // queued, so its ids wait for the next call.
            if (CoroutineController.IsCoroutineRunning(UpdateRankingsRoutineKey))
            {
                _log.Debug("<color=yellow>There is already pending update request</color>");
                return;
            }

            _log.Debug("LB: Update Ranking List");

            var leaderboardsReqUpdate = new List<int>();
            foreach (var leaderboardId in leaderboardIds)
            {
                var leaderboard = GetLeaderboard(leaderboardId);
                if (leaderboard != null)
                {
                    // These three states mean the stored ranking is absent or stale; leaderboards
                    // in any other state are treated as current and skipped.
                    if (leaderboard.RankingState == RankingState.DataExpired || leaderboard.RankingState == RankingState.NotInitialized ||
                        leaderboard.RankingState == RankingState.IncreasedWithNoChange)
                    {
                        leaderboardsReqUpdate.Add(leaderboardId);
                        // Pending marks the request as in flight; OnUpdateRankingList clears it
                        // for every requested id, on success or failure.
                        leaderboard.Pending = true;
                        _log.Debug($"LB: UpdateRequired for: {(LeaderboardMode) leaderboard.Data.Mode}. Id: {leaderboard.LeaderboardId}");

                    }
                }
            }

            if (leaderboardsReqUpdate.Count == 0)
            {
                _log.Debug("LB: Update is not necessary");
                return;
            };

            var updateReqLeaderboards = leaderboardsReqUpdate.ToArray();
            // The callback receives only the ids actually requested, not the caller's full list.
            CoroutineController.StartCoroutine(LeaderboardServerConnector.Instance.GetRankingList(leaderboardDatas =>
            {
                OnUpdateRankingList(leaderboardDatas, updateReqLeaderboards);
            }, updateReqLeaderboards), UpdateRankingsRoutineKey);
        }

        protected void IncreaseScore(long deltaScore, ICollection<int> leaderboardIds)
        {
            if (!IsEnabled || !InternetConnectionController.HasConnection)
            {
                return;
            }

            // Copies the collection into an array so the params overload below does the work.
            var curLBs = new int[leaderboardIds.Count];
            var i = 0;
            foreach (var lbId in leaderboardIds)
            {
                curLBs[i++] = lbId;
            }

            IncreaseScore(deltaScore, curLBs);
        }
        
        protected void IncreaseScore(long deltaScore, params int[] leaderboardIds)
        {
            if (!IsEnabled || !InternetConnectionController.HasConnection)
            {
                return;
            }

            // A zero change sends no request and leaves every leaderboard untouched.
            if (deltaScore == 0) return;

            var leaderboardsReqUpdate = new List<int>();
            foreach (var leaderboardId in leaderboardIds)
            {
                var leaderboard = GetLeaderboard(leaderboardId);
                // Unknown ids and expired leaderboards are left out of the server request.
                if (leaderboard != null && leaderboard.State != LeaderboardState.Expired)
                {
                    leaderboardsReqUpdate.Add(leaderboardId);
                    leaderboard.Pending = true;
                }
            }

            if (leaderboardsReqUpdate.Count == 0) return;

            var updateReqLeaderboards = leaderboardsReqUpdate.ToArray();
            CoroutineController.StartCoroutine(LeaderboardServerConnector.Instance.IncreaseScore(leaderboardDatas =>
            {
                // Server answered: the player's score is raised and re-sorted locally, and
                // OnIncreaseScore then applies the server's ranking.
                if (leaderboardDatas != null)
                {
                    foreach (var leaderboardId in leaderboardIds)
                    {
                        var leaderboard = GetLeaderboard(leaderboardId);
                        if (leaderboard != null)
                        {
                            IncreaseScoreLocal(leaderboard, deltaScore,
                                SingletonBehaviour<GameController>.Instance.PlayerId);
                        }
                    }
                }
                else
                {
                    // No server answer: the rank before the change is saved as PreviousRank, the
                    // score is raised locally, the re-sorted ranking is passed back through
                    // UpdateRanking, and the connector is given the local ranks.
                    foreach (var leaderboardId in leaderboardIds)
                    {
                        var leaderboard = GetLeaderboard(leaderboardId);
                        if (leaderboard != null)
                        {
                            var previousRank = leaderboard.PlayerRank;
                            if (leaderboard.RankingData != null)
                            {
                                leaderboard.RankingData.PreviousRank = previousRank;
                            }

                            IncreaseScoreLocal(leaderboard, deltaScore,
                                SingletonBehaviour<GameController>.Instance.PlayerId);

                            var currentRank = leaderboard.PlayerRank;
                            leaderboard.UpdateRanking(leaderboard.RankingData);
                            leaderboard.Pending = false;
                        }
                    }

                    LeaderboardServerConnector.Instance.UpdateLocalRank(_leaderboards);
                }

                // In the failure branch this passes null, so OnIncreaseScore marks these
                // leaderboards IncreasedWithNoChange and the next UpdateRankingList requests them
                // again.
                OnIncreaseScore(leaderboardDatas, updateReqLeaderboards);
            }, deltaScore, updateReqLeaderboards), IncreaseScoreRoutineKey);
        }

        /// <summary>
        /// Optionally starts a refresh, then waits for every id's ranking update and builds the
        /// params once; the callback gets false when disabled, when no ids are given, or when any
        /// leaderboard cannot be described.
        /// </summary>
        public void GetLeaderboardData(Action<bool, List<LeaderboardParams>> callback, bool tryUpdate = true,
            params int[] leaderboardIds)
        {
            if (!IsEnabled)
            {
                _log.Debug("<color=yellow>Leaderboard is not enabled</color>");
                callback?.Invoke(false, null);
                return;
            }

            if (leaderboardIds.Length == 0)
            {
                _log.Debug("<color=yellow>Leaderboard ids not initialized</color>");
                callback(false, null);
                return;
            }
            
            _log.Debug("LB: Get Leaderboard Data");

            var leaderboardParams = new List<LeaderboardParams>();
            // An update that is skipped or dropped still lets the waits below finish through each
            // leaderboard's own update callback.
            if (tryUpdate)
            {
                UpdateRankingList(leaderboardIds);
            }

            // The counter is shared by the closures: with ids [3, 7], the first completion sets it
            // to 1 and the second to 2, which equals the length and triggers the result.
            var count = 0;
            foreach (var leaderboardId in leaderboardIds)
            {
                DoAfterLeaderboardUpdate(leaderboardId, (rankingState, leaderboardState) =>
                {
                    count++;
                    if (count == leaderboardIds.Length)
                    {
                        var param = GetLeaderboardParams(leaderboardIds);
            
                        // A null slot means one id had no leaderboard, so the whole result is
                        // reported as a failure instead of a partial list.
                        if (param == null || param.Contains(null))
                        {
                            _log.Debug("<color=yellow>Leaderboard params null.</color>");
                            callback(false, null);   
                            return;
                        }
                        leaderboardParams.AddRange(param);
                        callback(true, leaderboardParams);
                    }
                });
            }
        }

        /// <summary>
        /// Default reward is 0 for every rank; derived controllers override it.
        /// </summary>
        protected virtual int GetReward(Leaderboard leaderboard, int ranking)
        {
            return 0;
        }

        protected virtual void OnUpdateRankingList(LeaderboardRankingDTO[] rankingDTOs, int[] leaderboardIds)
        {
            // Failed or empty response: leaderboards that had data are marked DataExpired and
            // those never loaded stay NotInitialized, so both are requested again on the next
            // update.
            if(rankingDTOs == null || rankingDTOs.Length == 0)
            {
                _log.Debug("LB: UpdateRanking failed");

                foreach (var id in leaderboardIds)
                {
                    var lb = GetLeaderboard(id);
                    if (lb != null)
                    {
                        if (lb.RankingState != RankingState.NotInitialized)
                        {
                            lb.RankingState = RankingState.DataExpired;
                        }
                        lb.Pending = false;
                    }
                }

                return;
            }
            
            _log.Debug("LB: OnUpdateRanking");
            foreach (var id in leaderboardIds)
            {
                _log.Debug($"LB: Id: {id}");
                var leaderboard = GetLeaderboard(id);
                if (leaderboard != null)
                {
                    var ranking = GetRankingDTO(id);
                    // The server returned nothing for this id; it is treated like a failed request
                    // for this leaderboard alone.
                    if (ranking == null)
                    {
                        _log.Debug(
                            $"LB: DTO not exists for {(LeaderboardMode) leaderboard.Data.Mode}. Id: {leaderboard.LeaderboardId}");
                        if (leaderboard.RankingState != RankingState.NotInitialized)
                        {
                            leaderboard.RankingState = RankingState.DataExpired;
                        }

                        leaderboard.Pending = false;
                        continue;
                    }

                    // The DTO is mapped to a new ranking object; when the leaderboard has no
                    // ranking yet, the previous rank becomes 0.
                    var rankingData = PanTypeMapper.GetMapper<LeaderboardRankingDTO, LeaderboardRankingData>().Map(ranking);

                    // Keep the previous rank from the leaderboard's current ranking.
                    rankingData.PreviousRank = leaderboard.RankingData == null ? 0 : leaderboard.RankingData.PreviousRank;
                    
                    leaderboard.UpdateRanking(rankingData);
                    leaderboard.Pending = false;

                    _log.Debug($"LB: Updated: {(LeaderboardMode) leaderboard.Data.Mode}. Id: {leaderboard.LeaderboardId}");
                }
            }

            // Linear search of the response by leaderboardId; returns null when the server sent no
            // entry for that id.
            LeaderboardRankingDTO GetRankingDTO(int id)
            {
                foreach (var rankingDto in rankingDTOs)
                {
                    if (rankingDto.leaderboardId == id)
                    {
                        return rankingDto;
                    }
                }

                return null;
            }
        }

        protected virtual void OnIncreaseScore(IncreaseScoreDTO[] increaseRankingDTOs, int[] leaderboardIds)
        {
            // Failed or empty response: each requested leaderboard becomes IncreasedWithNoChange,
            // a state UpdateRankingList treats as needing a refresh.
            if (increaseRankingDTOs == null || increaseRankingDTOs.Length == 0)
            {
                foreach (var id in leaderboardIds)
                {
                    var lb = GetLeaderboard(id);
                    if (lb != null)
                    {
                        lb.RankingState = RankingState.IncreasedWithNoChange;
                        lb.Pending = false;
                        lb.RefreshStateInfo();
                    }
                }

                return;
            }

            foreach (var id in leaderboardIds)
            {
                var leaderboard = GetLeaderboard(id);
                if (leaderboard != null)
                {
                    var increaseRankingDTO = GetRanking(id);
                    if (increaseRankingDTO == null)
                    {
                        leaderboard.RankingState = RankingState.IncreasedWithNoChange;
                        leaderboard.Pending = false;
                        continue;
                    }

                    var rankingData = PanTypeMapper.GetMapper<IncreaseScoreDTO, LeaderboardRankingData>().Map(increaseRankingDTO);

                    leaderboard.UpdateRanking(rankingData);
                    leaderboard.Pending = false;
                    // The index is zero-based, so adding 1 gives the rank shown to the player.
                    Log.Debug($"<color=yellow>Player new rank for {leaderboard.Data.Mode}: " +
                              $"{leaderboard.GetPlayerIndexById(SingletonBehaviour<GameController>.Instance.PlayerId) + 1}</color>");
                }
            }

            IncreaseScoreDTO GetRanking(int id)
            {
                foreach (var rankingDto in increaseRankingDTOs)
                {
                    if (rankingDto.leaderboardId == id)
                    {
                        return rankingDto;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Matches new infos to existing leaderboards by mode, not id, so a new id for the same
        /// mode replaces the old one; unknown modes are logged and skipped. LeagueIds follows the
        /// same last-wins rule as initialization.
        /// </summary>
        protected virtual void OnRefreshLeaderboards(LeaderboardInfo[] leaderboardsInfos, int[] leaderboardIds)
        {
            foreach (var info in leaderboardsInfos)
            {
                var leaderboard = GetLeaderboardByMode(info.Mode);
                if (leaderboard == null)
                {
                    Debug.LogError($"<color=yellow>Leaderboard with mode: {info.Mode} is null!!!</color>");
                    continue;
                }

                leaderboard.UpdateLeaderboard(info);
                
                if (!LeaderboardDataHR.Instance.LeagueIds.TryGetValue(info.Mode, out _))
                {
                    LeaderboardDataHR.Instance.LeagueIds.Add(info.Mode, info.Id);
                }else{
                    LeaderboardDataHR.Instance.LeagueIds[info.Mode] = info.Id;
                }
            }
            
            LeaderboardsRefreshed?.Invoke();
        }

        protected override void OnAwake()
        {
            // Reads the connector's Instance and discards it, so the connector singleton is
            // accessed during Awake, before any leaderboard request.
            var _ = LeaderboardServerConnector.Instance;
        }

        /// <summary>
        /// Finds the player by id, raises the score, re-sorts the players and reports the new and
        /// old positions with the new and old scores.
        /// </summary>
        private void IncreaseScoreLocal(Leaderboard leaderboard, long delta, long playerId)
        {
            var playerIndex = leaderboard.GetPlayerIndexById(playerId);
            if (playerIndex >= 0)
            {
                var current = leaderboard.RankingData.Players[playerIndex];
                // The sum is clamped to 0..uint.MaxValue: a score of 100 with a delta of -150
                // gives -50, stored as 0.
                current.Score = (uint) Mathf.Clamp(current.Score + delta, 0, uint.MaxValue);

                // Sorting moves the player to a new slot while ranks stay with the slots, so the
                // player's new slot decides the new rank.
                LeaderboardSort.Sort(leaderboard.RankingData.Players);

                // This is the player's index after sorting, not the Rank field.
                var newRank = leaderboard.GetPlayerIndexById(playerId);
                ReportManager.ReportLeaderboard(leaderboard.Data.Mode.ToString(), leaderboard.Data.Id, newRank,
                    playerIndex, (int)current.Score, (int)(current.Score - delta));
                return;
            }

            Log.Error(
                $"<color=yellow>Can not find player ({SingletonBehaviour<GameController>.Instance.PlayerId}) in " +
                $"leaderboard with id {leaderboard.Data.Id}.</color>");
        }

        /// <summary>
        /// An unknown id answers at once with NotInitialized and Expired, so GetLeaderboardData's
        /// counter still reaches its total.
        /// </summary>
        private void DoAfterLeaderboardUpdate(int leaderboardId, Action<RankingState, LeaderboardState> callback)
        {
            var leaderboard = GetLeaderboard(leaderboardId);
            if (leaderboard == null)
            {
                callback?.Invoke(RankingState.NotInitialized, LeaderboardState.Expired);
                return;
            }

            leaderboard.DoAfterRankingUpdate(callback);
        }

        /// <summary>
        /// Looks in the connector's static Leaderboards list by LeaderboardId, logs an error and
        /// returns null when no entry matches.
        /// </summary>
        public Leaderboard GetLeaderboard(int id)
        {
            foreach (var leaderboard in LeaderboardServerConnector.Leaderboards)
            {
                if (leaderboard.LeaderboardId == id)
                {
                    return leaderboard;
                }
            }

            Log.Error($"Leaderboard {id} does not exits!!");
            return null;
        }

        /// <summary>
        /// Returns the index of the first player whose rank is more than one above the previous
        /// player's, or -1: ranks [1, 2, 3, 10, 11] give 3.
        /// </summary>
        private int SeparationIndex(LeaderboardRankingData ranking)
        {
            int separationIndex = -1;
            if (ranking.Players.Length > 1)
            {
                for (int i = 0; i < ranking.Players.Length - 1; i++)
                {
                    if (ranking.Players[i + 1].Rank - ranking.Players[i].Rank > 1)
                    {
                        return i + 1;
                    }
                }
            }

            return separationIndex;
        }

        protected virtual void OnLeaderboardInitiallyExpired()
        {
            if (CoroutineController.IsCoroutineRunning("TryRefreshLeaderboards"))
            {
                return;
            }
         
            float refreshInterval = LeaderboardConfig.Instance.ExpiredLeaderboardRefreshInterval;
        }

        /// <summary>
        /// Counts down with unscaled time, so a changed time scale does not slow the countdown.
        /// </summary>
        protected virtual void Update()
        {
            if (!IsInitialized) return;

            foreach (var leaderboard in _leaderboards)
            {
                leaderboard.RemainingSeconds -= Time.unscaledDeltaTime;
                // The state check lets the expiry event fire only once per leaderboard even though
                // the countdown keeps going below zero.
                if (leaderboard.RemainingSeconds <= 0 && leaderboard.State != LeaderboardState.Expired)
                {
                    leaderboard.State = LeaderboardState.Expired;
                    LeaderboardExpired?.Invoke(leaderboard);
                    if (CoroutineController.IsCoroutineRunning("TryRefreshLeaderboards"))
                    {
                        CoroutineController.StopCoroutine("TryRefreshLeaderboards");
                    }
                }
            }
        }

        [SerializeField]
        private bool _simulateBadConnectionInEditor;
        #endregion
    }
}
