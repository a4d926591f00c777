/*
 * Gives the special offer popup its coin amount and a ready-made price text. Its content type is
 * always ContentTypes.SpecialOffer.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.Models.NavParams
{
    public class SpecialOfferPopupParams : PopupParams
    {
        public float CoinAmount;
        public string PriceText;

        public SpecialOfferPopupParams(float coinAmount, string priceText) : base(ContentTypes.SpecialOffer)
        {
            CoinAmount = coinAmount;
            PriceText = priceText;
        }
    }
}
