/*
 * Fills a leaderboard row that marks the promotion or relegation zone, choosing the sprites,
 * label, arrow rotation and arrow positions from one flag.
 */
namespace Dranolio.Plugins.PanLeaderboard.Views.Elements
{
	using UnityEngine;
	using UnityEngine.UI;
	using LeaderboardSystem.Views.Elements;

	[RequireComponent(typeof(Image))]
	public class LeaderboardZoneCellElement : LeaderboardCellElementBase
	{
		[Header("Zone Cell")]
		[SerializeField] protected Text _zoneText;
		[SerializeField] protected Image _leftArrowImage;
		[SerializeField] protected Image _rightArrowImage;
		
		[SerializeField] private Sprite _promotionSprite;
		[SerializeField] private Sprite _relegationSprite;
		
		public virtual void SetData(bool isPromotionZoneCell)
		{
			_leftArrowImage.sprite = isPromotionZoneCell ? _promotionSprite : _relegationSprite;
			_rightArrowImage.sprite = isPromotionZoneCell ? _promotionSprite : _relegationSprite;
			// One fixed label is used for promotion cells and the other for relegation cells.
			_zoneText.text = isPromotionZoneCell ? "奖励圈" : "降级圈";

			// Promotion arrows are turned 180 degrees around z and shifted by their own width: a
			// width of 40 puts the left arrow at x 40 and the right at x -40. Relegation arrows
			// keep zero rotation and sit at x 0.
			var rotation = isPromotionZoneCell ? Quaternion.Euler(new Vector3(0,0,180)) : Quaternion.Euler(Vector3.zero);
			_leftArrowImage.transform.rotation = rotation;
			_rightArrowImage.transform.rotation = rotation;

			var leftArrowRect = _leftArrowImage.GetComponent<RectTransform>();
			var rightArrowRect = _rightArrowImage.GetComponent<RectTransform>();

			var leftArrowOffsetX = isPromotionZoneCell ? leftArrowRect.rect.width : 0f;
			var rightArrowOffsetX = isPromotionZoneCell ? rightArrowRect.rect.width : 0f;
			leftArrowRect.anchoredPosition = new Vector2(leftArrowOffsetX, 0f);
			rightArrowRect.anchoredPosition = new Vector2(-rightArrowOffsetX, 0f);
		}
	}
}
