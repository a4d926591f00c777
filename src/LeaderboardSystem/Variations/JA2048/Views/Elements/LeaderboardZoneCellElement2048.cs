/*
 * Zone cell variant that tints its label and both arrows with inspector colours for promotion or
 * relegation zones.
 */
using Dranolio.Plugins.PanLeaderboard.Views.Elements;
using UnityEngine;

namespace LeaderboardSystem.Variations.JA2048.Views.Elements
{
    public class LeaderboardZoneCellElement2048: LeaderboardZoneCellElement
    {
        [SerializeField] private Color _promotionColor;
        [SerializeField] private Color _relegationColor;
        
        public override void SetData(bool isPromotionZoneCell)
        {
            base.SetData(isPromotionZoneCell);
            // Runs after base SetData; true picks _promotionColor for all three, and false picks
            // _relegationColor.
            _zoneText.color = isPromotionZoneCell ? _promotionColor : _relegationColor;
            _leftArrowImage.color = isPromotionZoneCell ? _promotionColor : _relegationColor;
            _rightArrowImage.color = isPromotionZoneCell ? _promotionColor : _relegationColor;
        }
    }
}
