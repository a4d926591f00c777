/*
 * Holds the game's leaderboard settings. The four base settings come from private fields with
 * fixed defaults. The progress popup switch, its cooldown and the server address are public
 * fields. LeaderboardController reads the popup settings through LeaderboardConfig.Instance.
 */
using LeaderboardSystem.Models;
using UnityEngine;

namespace LeaderboardSystem.Game.Models
{
	public class LeaderboardConfig : LeaderboardConfigBase<LeaderboardConfig>
	{
		private bool _leaderboardEnabled = true;
		private float _expiredLeaderboardRefreshInterval = 60f;
		private float _leaderboardDataExpireDuration = 60f;
		private float _leaderboardDataReceiveTimeout = 5f;


		public float ProgressShowCooldown = 60f;
		public bool LeaderboardProgressPopupEnabled = true;
		public string ServerUrl;
		
		public override bool LeaderboardEnabled => _leaderboardEnabled;
		public override float ExpiredLeaderboardRefreshInterval => _expiredLeaderboardRefreshInterval;
		public override float LeaderboardDataExpireDuration => _leaderboardDataExpireDuration;
		public override float LeaderboardDataReceiveTimeout => _leaderboardDataReceiveTimeout;
	}
}
