using System;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public interface IPanelAnimationsHandler
    {
        event Action<bool> AllAnimationsFinished;

        /// <summary>
        /// Used before hiding panel. (When panel started hiding)
        /// return false untill animations are finished to use AllAnimationsFinished action
        /// </summary>
        bool IsAnimationsFinished();
    }
}
