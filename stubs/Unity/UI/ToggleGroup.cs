// Stand-in for Unity UI (UnityEngine.UI): keeps at most one of its toggles on (exactly one unless allowSwitchOff).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get => m_AllowSwitchOff;
            set => m_AllowSwitchOff = value;
        }

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
            base.OnEnable();
        }

        /// <summary>
        /// Unity first throws an ArgumentException when the toggle is null or not registered in the
        /// group; this stub skips that check and just switches the others off.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var other in _toggles.ToArray())
            {
                if (other == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        private void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && _toggles.Count != 0)
            {
                _toggles[0].isOn = true;
            }
            var on = ActiveToggles().ToList();
            for (var i = 1; i < on.Count; i++)
            {
                on[i].isOn = false;
            }
        }

        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            var oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var toggle in _toggles.ToArray())
            {
                if (sendCallback)
                {
                    toggle.isOn = false;
                }
                else
                {
                    toggle.SetIsOnWithoutNotify(false);
                }
            }
            m_AllowSwitchOff = oldAllowSwitchOff;
        }
    }
}
