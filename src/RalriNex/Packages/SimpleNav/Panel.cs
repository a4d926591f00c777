/*
 * Base for singleton panels that show and hide their GameObject and announce it through static
 * Opened and Closed events. As static members of a generic type, each Panel<T> type has its own
 * pair of events.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace RalriNex.Packages.SimpleNav
{
    /// <summary>
    /// Bir ekran uzerindeki, ekranla ayni ana yere sahip islem-signal akisi gerektirmeyen kontroller
    /// </summary>
    public abstract class Panel<T> : SingletonBehaviour<T> where T : MonoBehaviour
    {
        public static event System.Action<Panel<T>> Opened;
        public static event System.Action<Panel<T>> Closed;

        public virtual void Open()
        {
            gameObject.SetActive(true);
            Opened?.Invoke(this);
        }

        /// <summary>
        /// Ignores the parameters unless a subclass overrides it.
        /// </summary>
        public virtual void Open(PanelParams contentParams) => Open();

        public virtual void Close()
        {
            gameObject.SetActive(false);
            Closed?.Invoke(this);
        }
    }

    public abstract class PanelParams { }
}
