/*
 * Shows one leaderboard entry's name, score and rank, shrinks the font for large numbers and
 * rebuilds the layout so the texts resize at once.
 */
namespace Dranolio.Plugins.PanLeaderboard.Views.Overlays
{
	using Dranolio.Plugins.PanNavigation.Models;
	using LeaderboardSystem.Models.UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class LeaderboardProfileInfoOverlay : OverlayView
	{
		[SerializeField] private Text _nameText;
		[SerializeField] private Text _scoreText;
		[SerializeField] private Text _rankText;
		[SerializeField] private GameObject _buttonContainer;

		protected override void Open(OverlayParams overlayParams)
		{
			base.Open(overlayParams);
			// The as cast gives null for any other params type, and HandleView then throws
			// NullReferenceException.
			var profileInfoOverlayParams = overlayParams as LeaderboardProfileInfoOverlayParams;

			HandleView(profileInfoOverlayParams.Data);
		}

		protected virtual void HandleView(LeaderboardEntryModel data)
		{
			_nameText.text = data.PlayerName;
			_scoreText.text = data.PlayerScore.ToString();
			// Scores of 10,000,000 or more (eight digits) use size 20 instead of 25. Ranks switch
			// at 1,000,000, where the rank text with its dot reaches eight characters.
			_scoreText.fontSize = data.PlayerScore >= 10000000 ? 20 : 25;
			_rankText.text = data.PlayerRank + ".";
			_rankText.fontSize = data.PlayerRank >= 1000000 ? 20 : 25;
			
			LayoutRebuilder.ForceRebuildLayoutImmediate(_rankText.rectTransform);
			LayoutRebuilder.ForceRebuildLayoutImmediate(_scoreText.rectTransform);
		}

		protected override void SetCloseButtonVisibility(bool willBeOpened) => _buttonContainer.SetActive(willBeOpened);
	}
}
