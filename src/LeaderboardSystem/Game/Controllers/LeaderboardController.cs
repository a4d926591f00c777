using System.Collections.Generic;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.UI;
using LeaderboardSystem.Variations.HR.Controllers;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Assets.Game.Scripts.Models;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using RocketCoroutine;
using RocketLog;
using UnityEngine;

namespace LeaderboardSystem.Game.Controllers
{
	public class LeaderboardController : LeaderboardControllerHR
	{
		#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
			private readonly RocLog _log = new(nameof(LeaderboardController), DebugLevels.Debug);
		#endif

		private ScientificFloat _gainedTotalPointsWithOneThrow = 0;
		private bool _progressShowCooldown;
		
		private string _progressCooldownRoutineKey = "ProgressShowCooldownKey";
		private string _sendScoreRoutine = "SendScoreRoutine";

		private void Awake()
		{
			OnAwake();
			ScoreController.Instance.OnPointsGained += OnPointsGained;
			BallSortingController.AllMergesCompleted += SendScore;
		}

		private void OnDestroy()
		{
			ScoreController.Instance.OnPointsGained -= OnPointsGained;

			if (CoroutineController.IsCoroutineRunning(_progressCooldownRoutineKey))
			{
				CoroutineController.StopCoroutine(_progressCooldownRoutineKey);
			}
			
			BallSortingController.AllMergesCompleted -= SendScore;
		}
		
		private void OnPointsGained(MergeData mergeData)
		{
			_gainedTotalPointsWithOneThrow += mergeData.PointsGained;
		}
		
		private void SendScore()
		{
			var score = (long) (_gainedTotalPointsWithOneThrow.Prefix * Mathf.Pow(10, _gainedTotalPointsWithOneThrow.Power));
			IncreaseScore(score);
			_gainedTotalPointsWithOneThrow = 0;
		}
		
		protected override void OnIncreaseResultReceived(bool succeed, List<LeaderboardParams> leaderboardParams)
		{
			if (!succeed || !LeaderboardConfig.Instance.LeaderboardProgressPopupEnabled)
				return;

			if (_progressShowCooldown)
			{
				#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
					_log.Debug($"<color=yellow>Progress Popup Show Cooldown</color>");
				#endif
				return;
			}
			
			base.OnIncreaseResultReceived(succeed, leaderboardParams);

			var leaderboardMode = LeaderboardMode.League;
			var leaderboard = GetLeaderboardByMode((int)leaderboardMode);

			if (leaderboard == null)
			{
				#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
					_log.Error($"<color=yellow>Leaderboard with mode: {LeaderboardMode.League} is null!!!</color>");
				#endif
				return;
			}
			
			if (leaderboard.State == LeaderboardState.Expired || 
				leaderboard.RankingState == RankingState.IncreasedWithNoChange ||
				leaderboard.RankingState == RankingState.NotInitialized)
			{
				#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
					_log.Error($"<color=yellow>League state not available to open leagueProgress: State: {leaderboard.State}. RankingState: {leaderboard.RankingState}</color>");
				#endif
				return;
			}

			var leaderboardParamsArray = GetLeaderboardParams(new []{leaderboard.LeaderboardId});

			if (leaderboardParamsArray == null)
			{
				return;
			}
			
			var leagueData = leaderboardParamsArray[0];

			if (leagueData.PlayerPreviousRank <= 0)
			{
				#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
					_log.Error($"<color=yellow>Trying to open leaderboard progress popup while player previous index lower than zero. PreviousRank: {leagueData.PlayerPreviousRank}. CurrentRank: {leagueData.PlayerIndex + 1}</color>");
				#endif
				return;
			}

			if (leagueData.PlayerPreviousRank <= leagueData.PlayerIndex + 1)
			{
				#if UNITY_EDITOR || ENABLE_LOGS || PRE_RELEASE
					_log.Error($"<color=yellow>Rank lower than previous. Previous: {leagueData.PlayerPreviousRank}. Current: {leagueData.PlayerIndex + 1}</color>");
				#endif
				return;
			}
			
			_progressShowCooldown = true;
			CoroutineController.DoAfterGivenTime(LeaderboardConfig.Instance.ProgressShowCooldown,
				() => { _progressShowCooldown = false; }, _progressCooldownRoutineKey);
			
			CoroutineController.DoAfterCondition(() => !BallSortingController.Merging,
				() => { Nav.Popup.Register(new LeaderboardProgressPopupParams(leagueData)); });
		}
	}
}
