/*
 * Passes a ScientificFloat points value to a popup whose content name the caller chooses.
 */
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.Models.NavParams
{
    public class MultiplyPopupParams : PopupParams
    {
        public ScientificFloat Points;

        public MultiplyPopupParams(ScientificFloat points, string name) : base(name)
        {
            Points = points;
        }
    }
}
