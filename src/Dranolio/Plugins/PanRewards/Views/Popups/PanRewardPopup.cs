/*
 * Concrete reward popup: after the base Open, it casts the params to PanRewardPopupParams, which
 * throws InvalidCastException for other types, and then fills the view.
 */
namespace Dranolio.Plugins.PanRewards.Views.Popups
{
    using PanNavigation.Models;
    using Models;

    public sealed class PanRewardPopup : PanRewardPopupBase
    {
        protected override void Open(PopupParams popupParams)
        {
            base.Open(popupParams);
            InitializePopup((PanRewardPopupParams)popupParams);
        }
    }
}
