/*
 * UI element that shows a name and a flag, hidden from Awake until its game-start handler enables
 * it. When it is enabled with _randomizePlayerProfile set, it asks ProfilePickerController for a
 * random nationality and fills the flag and name from it. Every graphic reference is optional and
 * is skipped when unassigned.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.InGameProfile.Controllers;
using RalriNex.Packages.InGameProfile.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Packages.InGameProfile.Behaviours
{
    public class InGameProfileElement : MonoBehaviour
    {
        [SerializeField] 
        private Text _name;
        [SerializeField]
        private Image _flag;
        [SerializeField]
        private Image _flagOutline;
        [SerializeField]
        private RectTransform _container;

        [SerializeField] 
        private bool _randomizePlayerProfile;
        private void Awake()
        {
            Disable();
        }
        private void OnDestroy()
        {
        }
        public void SetName(string name)
        {
            if (_name != null)
            {
                _name.text = name;
                // Forces the container's layout to update at once, so its size follows the new
                // text length in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(_container);
            }
                
        }
        public void SetSprite(Sprite sprite)
        {
            if (_flag != null)
                _flag.sprite = sprite;
        }

        private void OnGameStarted()
        {
            Enable();
        }
        private void OnPanelOpened(string type)
        {
        }
        private void Enable()
        {
            if (_randomizePlayerProfile)
            {
                RandomizePlayerProfile();
            }
            // Randomizing happens before the graphics are switched on, so the new name and flag
            // are what first appears.
            enabled = true;
            if (_name != null)
                _name.enabled = true;
            if (_flag != null)
                _flag.enabled = true;
            if (_flagOutline != null)
                _flagOutline.enabled = true;
            LayoutRebuilder.ForceRebuildLayoutImmediate(_container);
        }

        private void Disable()
        {
            enabled = false;
            if (_name != null)
                _name.enabled = false;
            if (_flag != null)
                _flag.enabled = false;
            if (_flagOutline != null)
                _flagOutline.enabled = false;
        }

        public void RandomizePlayerProfile()
        {
            // The world rotation is reset to zero before the new profile is applied.
            transform.eulerAngles = Vector3.zero;
            Nationality nation = SingletonBehaviour<ProfilePickerController>.Instance.GetNationality();
            if (_flag != null)
            {
                Sprite flag = SingletonBehaviour<ProfilePickerController>.Instance.GetFlag(nation);
                SetSprite(flag);
            }
            if (_name != null)
            {
                // Only the params overload of GetName is reachable from here. The name is
                // therefore drawn from this single nationality and recorded as used.
                string name = SingletonBehaviour<ProfilePickerController>.Instance.GetName(nation);
                SetName(name);
            }
        }
    }
}
