/*
 * Player row that also shows a flag and a profile picture, taken from an HR entry model after the
 * base cell view is filled.
 */
namespace Dranolio.Plugins.PanLeaderboard.Views.Elements
{
	using LeaderboardSystem.Variations.HR.Models;
	using LeaderboardSystem.Views.Elements;
	using UnityEngine;
	using UnityEngine.UI;

	public class LeaderboardPlayerCellElementHR : LeaderboardPlayerCellElement
	{
		[Header("HR")]
		[SerializeField] private Image _flag;
		[SerializeField] private Image _profilePicture;

		/// <summary>
		/// Hides the base Data behind an as cast, which gives null when the entry is not a
		/// LeaderboardEntryModelHR; HandleView then throws.
		/// </summary>
		protected new LeaderboardEntryModelHR Data => base.Data as LeaderboardEntryModelHR;

		public override void RefreshCellView()
		{
			base.RefreshCellView();
		}

		protected override void HandleView(int index, bool isPlayer)
		{
			base.HandleView(index, isPlayer);

			_flag.sprite = Data.FlagSprite;
			_profilePicture.sprite = Data.ProfilePicture;
		}
	}
}
