/*
 * Tells the information popup which InformationType to show and whether the player may close it.
 * The content type is always ContentTypes.InformationPopup.
 */
using Assets.Game.Scripts.Enums;
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.Models.NavParams
{
    public class InformationPopupParams : PopupParams
    {
        public InformationType Type;
        public bool CanBeClosed;

        public InformationPopupParams(InformationType type, bool canBeClosed) : base(ContentTypes.InformationPopup)
        {
            Type = type;
            CanBeClosed = canBeClosed;
        }
    }
}
