/*
 * Extends Unity's ToggleGroup with an ordered toggle list and an OnChange event that reports the
 * toggle turned on, together with its list index. Toggles join either through the serialized list
 * at Awake or through AddToggle, and both paths attach the same listener. SelectToggle lets code
 * choose a toggle by index without that toggle's own change callback firing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dranolio.Utility
{
    public sealed class PanToggleGroup : ToggleGroup
    {
        public List<Toggle> ToggleList;

        public event Action<Toggle, int> OnChange;

        public Toggle ActiveToggle => ActiveToggles().FirstOrDefault();

        public void SelectToggle(int index)
        {
            SetAllTogglesOff(true);
            // Set without notifying, so listeners on this toggle, such as TabControl's, are
            // skipped and OnChange is raised by hand instead; turning the others off does send
            // their callbacks.
            ToggleList[index].SetIsOnWithoutNotify(true);
            if (OnChange != null)
                OnChange(ActiveToggle, index);
        }

        public Toggle GetToggle(int index)
        {
            return ToggleList[index];
        }

        public void RemoveToggle(int index)
        {
            GetToggle(index).enabled = false;
            ToggleList.RemoveAt(index);
        }

        public void AddToggle(Toggle toggle)
        {
            ToggleList.Add(toggle);
            toggle.group = this;

            toggle.onValueChanged.AddListener((bool isSelected) =>
            {
                if (!isSelected)
                    return;

                if (OnChange != null)
                    OnChange(ActiveToggle, ToggleList.IndexOf(toggle));
            });
        }

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < ToggleList.Count; i++)
            {
                var toggle = ToggleList[i];

                ToggleList[i].group = this;
                ToggleList[i].onValueChanged.AddListener((bool isSelected) =>
                {
                    if (!isSelected)
                        return;

                    if (OnChange != null)
                        OnChange(ActiveToggle, ToggleList.IndexOf(toggle));
                });
            }
        }
    }
}
