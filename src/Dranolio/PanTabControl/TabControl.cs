/*
 * Builds and drives a tabbed view in which each entry pairs a tab toggle with a content panel, and
 * selecting one shows its panel and hides the rest. Initialize creates tabs and panels from
 * prefabs, registers each toggle with the child PanToggleGroup and wires its change event to the
 * private SelectTab. That SelectTab updates the panels, the TabItem visuals, LastTabIndex and the
 * static TabChanged event. Disabling moves entries into a side list and hides them, and enabling
 * appends them back. Clear destroys what Initialize created and relies on the lists Initialize
 * makes.
 */
using System;
using System.Collections.Generic;
using Dranolio.Utility;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.PanTabControl
{
    public class TabControl : MonoBehaviour
    {
        [SerializeField] 
        private List<TabControlEntry> _entries;
        
        /// <summary>
        /// Holds entries hidden by DisableEntry; it is created on first use, so it stays null until
        /// something is disabled.
        /// </summary>
        private List<TabControlEntry> _disabledEntries;
        
        [SerializeField]
        private GameObject _panelContainer;
        [SerializeField]
        private GameObject _tabContainer;
        [SerializeField]
        private TabItem _tabPrefab;
        [SerializeField]
        private int _initialTabIndex;
        [SerializeField]
        private bool _hideTabs;
        [SerializeField]
        private GameObject _tabBracketPrefab;
        [HideInInspector]
        public int LastTabIndex;

        private PanToggleGroup _toggleGroup;
        private List<TabItem> _tabItems;
        private List<GameObject> _tabSeparators;
        
        /// <summary>
        /// Static, so handlers hear tab changes from every TabControl instance; it is raised once
        /// per selection and carries no arguments.
        /// </summary>
        public static event Action TabChanged;

        /// <summary>
        /// Counts only the entries currently in the list, so disabled entries are not included.
        /// </summary>
        public int EntryCount => _entries.Count;

        public bool TabsVisibility
        {
            get => _tabContainer.activeSelf; 
            set => _tabContainer.SetActive(value);
        }

        /// <summary>
        /// Only appends: it attaches no listener and does not register the toggle with the toggle
        /// group.
        /// </summary>
        public void AddEntry(TabControlEntry entry)
        {
            _entries.Add(entry);
        }

        public void RemoveEntry(int index)
        {
            // Indexes at or past the end are ignored.
            if (index >= _entries.Count)
                return;
            
            var entry = _entries[index];
            // Hides both the panel and the tab before dropping the entry, because the objects
            // themselves are not destroyed.
            entry.Panel.SetActive(false);
            entry.Tab.gameObject.SetActive(false);
            
            _entries.RemoveAt(index);
        }

        public void DisableEntry(int index)
        {
            if (index >= _entries.Count)
                return;
            
            if(_disabledEntries == null)
                _disabledEntries = new List<TabControlEntry>();
            
            // Stored before removal so EnableEntry can later restore the same panel and tab.
            _disabledEntries.Add(_entries[index]);
            RemoveEntry(index);
        }

        public void EnableEntry(TabControlEntry entry)
        {
            _disabledEntries.Remove(entry);
            entry.Panel.SetActive(true);
            entry.Tab.gameObject.SetActive(true);
            
            // Re-added at the end, so order can change: disabling index 0 of [A, B, C] leaves [B,
            // C], and enabling A then gives [B, C, A].
            AddEntry(entry);
        }

        public void EnableAllEntries()
        {
            if(_disabledEntries == null)
                return;

            // Always takes the first element because EnableEntry removes it from the list; a
            // foreach here would change the list while enumerating it.
            while (_disabledEntries.Count > 0)
                EnableEntry(_disabledEntries[0]);
        }
        
        private void AddButtonListener(TabControlEntry entry)
        {
            entry.Tab.onValueChanged.AddListener(isSelected =>
            {
                if (isSelected)
                    SelectTab(entry);
            });
        }

        private void RemoveButtonListener(TabControlEntry entry)
        {
            // Clears every listener on the toggle, including the one PanToggleGroup.AddToggle
            // attached, not just the one added above.
            entry.Tab.onValueChanged.RemoveAllListeners();
        }

        public void SelectTab(int index)
        {
            // An out-of-range index falls back to the first tab.
            if(_entries.Count <= index)
                index = 0;
            
            // The index is read when this deferred callback runs, so the list must still hold it
            // then. The group selection sets the toggle without notifying it, so the listener from
            // AddButtonListener does not run a second time.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                SelectTab(_entries[index]); 
                _toggleGroup.SelectToggle(index);
            });
        }

        private void SelectTab(TabControlEntry selectedEntry)
        {
            for (var i = 0; i < _entries.Count; i++)
            {
                var entry = _entries[i];
                if (entry != null)
                {
                    // Compares by reference; if selectedEntry is not in the list, every panel is
                    // hidden, LastTabIndex keeps its value and TabChanged is not raised.
                    var panelActive = entry == selectedEntry;

                    if (panelActive)
                    {
                        LastTabIndex = i;
                        TabChanged?.Invoke();
                    }
                    
                    entry.Panel.SetActive(panelActive);
                    // Assumes every Tab toggle sits on an object that also has a TabItem.
                    entry.Tab.GetComponent<TabItem>().ChangeState(panelActive);
                }
            }
        }

        public int GetActiveTab()
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Tab.isOn)
                    return i;
            }

            // Also returns 0 when no toggle is on, so a result of 0 can mean either the first tab
            // or no tab.
            return 0;
        }

        public void CloseAll()
        {
            foreach (TabControlEntry entry in _entries)
            {
                entry.Panel.SetActive(false);
                entry.Tab.GetComponent<TabItem>().ChangeState(false);
            }
        }

        public List<TabControlEntry> GetTabControlEntries()
        {
            return _entries;
        }

        public List<T> Initialize<T>(int count, T panelPrefab) where T : MonoBehaviour
        {
            _toggleGroup = GetComponentInChildren<PanToggleGroup>();
            _tabItems = new List<TabItem>();
            _tabSeparators = new List<GameObject>();

            _entries = new List<TabControlEntry>(count);
            var panels = new List<T>();

            for (var i = 0; i < count; i++)
            {
                var tabItem = Instantiate(_tabPrefab, _tabContainer.transform);
                var panel = Instantiate(panelPrefab, _panelContainer.transform);

                _toggleGroup.AddToggle(tabItem.Toggle);
                _tabItems.Add(tabItem);

                var entry = new TabControlEntry
                {
                    Panel = panel.gameObject,
                    Tab = tabItem.Toggle
                };

                AddButtonListener(entry);

                _entries.Add(entry);
                panels.Add(panel);
            }

            // An _initialTabIndex of -1 or one past the end selects the first tab. This selection
            // happens at once, without the deferral or the toggle group update that SelectTab(int)
            // performs.
            if (_entries.Count > _initialTabIndex && _initialTabIndex != -1)
            {
                SelectTab(_entries[_initialTabIndex]);
            }
            else if (_entries.Count > 0)
            {
                SelectTab(_entries[0]);
            }

            return panels;
        }

        public void Clear()
        {
            _toggleGroup = GetComponentInChildren<PanToggleGroup>();
            // Empties the group's list directly; the toggles themselves go away with the tab items
            // destroyed below.
            _toggleGroup.ToggleList.Clear();
            
            foreach (var tabSeparator in _tabSeparators)
                Destroy(tabSeparator);

            foreach (var item in _tabItems)
                Destroy(item.gameObject);
        
            foreach (var entry in _entries)
            {
                // Listeners are removed before each panel is destroyed; the Tab toggles are
                // destroyed along with their tab items above.
                RemoveButtonListener(entry);
                Destroy(entry.Panel);
            }

            _tabItems.Clear();
            _tabSeparators.Clear();
            _entries.Clear();
        }

        public List<TabItem> GetTabItems()
        {
            return _tabItems;
        }
    }
}
