/*
 * Holds the client-side state of one leaderboard: its info record, its latest ranking snapshot,
 * and two states, one for the board's lifecycle (live or expired) and one for how fresh the
 * ranking is. UpdateLeaderboard swaps in new info and moves the board between Expired and Live.
 * UpdateRanking stores a ranking and starts a keyed timer that later marks it DataExpired. The
 * Pending flag lets callers queue work through DoAfterRankingUpdate until a refresh finishes, and
 * ToRankingDto turns the ranking back into transfer objects carrying per-player JSON.
 */
using System;
using System.Collections.Generic;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using LeaderboardSystem.Variations.HR.Models;
using LitJson;
using Dranolio.Plugins.PanLeaderboard.Models;
using RocketCoroutine;
using RocketLog;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LeaderboardSystem.Behaviours
{
    public class Leaderboard
    {
        /// <summary>
        /// Raised only when Pending goes from true to false, carrying the board id and both states
        /// as they stand at that moment.
        /// </summary>
        public event Action<int, RankingState, LeaderboardState> AfterPending;
        public event Action InitiallyExpired;
        
        public LeaderboardState State;
        public RankingState RankingState;

        public LeaderboardInfo Data;
        public LeaderboardRankingData RankingData;

        private bool _pending;
        
        
        /// <summary>
        /// The key is built from Mode, not Id, so two boards with the same Mode share one key and
        /// so one running expiry timer.
        /// </summary>
        private string ExpireLeaderboardRankingDataKey => $"ExpireLeaderboardRankingData_{Data.Mode}";
        public bool Pending
        {
            get => _pending;
            // Setting true fires nothing, and setting false while already false fires nothing
            // either. The event runs before _pending changes, so handlers that read Pending still
            // see true.
            set
            {
                if (_pending && value == false)
                {
                    AfterPending?.Invoke(LeaderboardId, RankingState, State);
                }

                _pending = value;
            }
        }

        public int LeaderboardId => Data.Id;
        /// <summary>
        /// One-based rank taken from the player's position in the list, or -1 when it can't be
        /// found.
        /// </summary>
        public int PlayerRank => GetPlayerRank();
        public int PlayerPreviousRank => RankingData.PreviousRank;

        private RocLog Log = new RocLog(nameof(Leaderboard), DebugLevels.Debug);
        /// <summary>
        /// Starts at double.MaxValue so a board that was never updated reads as far from expiry.
        /// UpdateLeaderboard sets it to the seconds left until ExpiresOn, which is negative once
        /// that time has passed.
        /// </summary>
        public double RemainingSeconds = double.MaxValue;
        
        public Leaderboard()
        {
            RankingState = RankingState.NotInitialized;
        }
        

        /// <summary>
        /// Stops the refresh coroutine keyed by the current Data.Id before Data is replaced, so the
        /// key comes from the previous info. A past ExpiresOn sets Expired and raises
        /// InitiallyExpired again on every call that sees it. A live time after Expired returns the
        /// board to Live and resets RankingState, so the old ranking counts as stale. A board that
        /// was already live keeps both of its states.
        /// </summary>
        public Leaderboard UpdateLeaderboard(LeaderboardInfo data)
        {
            
            var coroutineKey = $"RefreshExpiredLeaderboardRoutine{Data.Id}";
            if (CoroutineController.IsCoroutineRunning(coroutineKey))
            {
                CoroutineController.StopCoroutine(coroutineKey);
            }
            
            Data = data;
            RemainingSeconds = (Data.ExpiresOn - DateTime.UtcNow).TotalSeconds;
            LeaderboardState oldState = State;

            // after an event update if time is passed refresh the ranking.
            if (IsExpired(Data.ExpiresOn))
            {
                State = LeaderboardState.Expired;
                InitiallyExpired?.Invoke();
            }
            else if (oldState == LeaderboardState.Expired)
            {
                State = LeaderboardState.Live;
                RankingState = RankingState.NotInitialized;
            }

            return this;
        }

        /// <summary>
        /// Marks the ranking fresh and starts the timer that will later mark it DataExpired.
        /// </summary>
        public Leaderboard UpdateRanking(LeaderboardRankingData rankingData)
        {
            RankingData = rankingData;
            RankingState = RankingState.Updated;
            RefreshStateInfo();
            
            return this;
        }
        
        public void RefreshStateInfo()
        {
            // A timer already running under this key is left alone, so repeated updates don't
            // extend the window; the first timer still decides when the data expires.
            if (CoroutineController.IsCoroutineRunning(ExpireLeaderboardRankingDataKey)) return;
            
            CoroutineController.DoAfterGivenTime(
                LeaderboardConfig.Instance.LeaderboardDataExpireDuration,
                () =>
            {
                // A board reset to NotInitialized while the timer ran, for example by
                // UpdateLeaderboard returning to Live, keeps that state instead of being marked
                // DataExpired.
                if (RankingState == RankingState.NotInitialized)
                {
                    return;
                }
                RankingState = RankingState.DataExpired;
            }, key: ExpireLeaderboardRankingDataKey, overrideRunning: false, newCoroutine: true);
        }

        /// <summary>
        /// Linear scan that returns the zero-based position of the first profile with this id, or
        /// -1 when no ranking is loaded or the id is absent.
        /// </summary>
        public int GetPlayerIndexById(long playerId)
        {
            if (RankingData == null)
            {
                Log.Debug("<color=yellow>Ranking data doesn't initialized</color>");
                return -1;
            }
            
            for (int i = 0; i < RankingData.Players.Length; i++)
            {
                if (RankingData.Players[i].PlayerId == playerId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// When nothing is pending, the action runs at once with the current states. Otherwise it
        /// waits for the next Pending true-to-false edge and receives the states carried by the
        /// event.
        /// </summary>
        public void DoAfterRankingUpdate(Action<RankingState, LeaderboardState> action)
        {
            if (Pending == false)
            {
                action?.Invoke(RankingState, State);
                return;
            }

            // Declared as null first so the lambda can refer to itself and unsubscribe after one
            // run.
            Action<int, RankingState, LeaderboardState> eventHandler = null;
            eventHandler = (leaderboardId, rankingState, leaderboardState) =>
            {
                action.Invoke(rankingState, leaderboardState);
                AfterPending -= eventHandler;
            };
            
            AfterPending += eventHandler;
        }

        /// <summary>
        /// The time is compared against UtcNow, so it is treated as UTC; a time exactly equal to
        /// now does not count as expired.
        /// </summary>
        private bool IsExpired(DateTime dateTime)
        {
            return (dateTime - DateTime.UtcNow).TotalSeconds < 0;
        }

        /// <summary>
        /// Rank comes from list position, not from the profile's Rank field. For example, a first
        /// IsPlayer entry at index 2 gives rank 3. A missing ranking or a missing player entry logs
        /// an error and returns -1.
        /// </summary>
        private int GetPlayerRank()
        {
            if (RankingData == null)
            {
                Debug.LogError($"<color=yellow>Ranking data is not initialized</color>");
                return -1;
            }
            
            for (int i = 0; i < RankingData.Players.Length; i++)
            {
                if (RankingData.Players[i].IsPlayer)
                {
                    return i + 1;
                }
            }
            
            Debug.LogError($"<color=yellow>Player not found in the ranking data</color>");
            return -1;
        }

        /// <summary>
        /// Copies rank, score and id for each profile, keeping the order of RankingData.Players. It
        /// packs region, playerName and playerLevel into a LitJson string, and adds profilePicture
        /// only for LeaderboardProfileHR profiles.
        /// </summary>
        public LeaderboardRankingDTO ToRankingDto()
        {
            LeaderboardRankingDTO data = new LeaderboardRankingDTO();
            data.leaderboardId = LeaderboardId;
            data.players = new LeaderboardProfileDTO[RankingData.Players.Length];
            var index = 0;
            foreach (var profile in RankingData.Players)
            {
                var playerDTO = new LeaderboardProfileDTO();
                playerDTO.rank = profile.Rank;
                playerDTO.score = profile.Score;
                playerDTO.playerId = profile.PlayerId;
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["region"] = profile.region;
                dict["playerName"] = profile.playerName; 
                dict["playerLevel"] = profile.playerLevel;
                if (profile is LeaderboardProfileHR profileHr) dict["profilePicture"] = profileHr.profilePicture;
                playerDTO.playerData = JsonMapper.ToJson(dict);
                data.players[index++] = playerDTO;
            }

            return data;
        }
    }
}
