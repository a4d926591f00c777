/*
 * Pairs one content panel with the Toggle that serves as its tab; TabControl shows the panel when
 * that toggle is selected and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.PanTabControl
{
    [System.Serializable]
    public class TabControlEntry
    {
        [SerializeField]
        private GameObject _panel;
        [SerializeField]
        private Toggle _tab;

        public GameObject Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public Toggle Tab
        {
            get { return _tab; }
            set { _tab = value; }
        }
    }
}
