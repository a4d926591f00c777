/*
 * Restyles one tab between its selected and unselected looks. ChangeState is the single entry
 * point: it makes the selected tab non-interactable, then applies the background, icon, text and
 * size changes. Each of these is gated by its Has flag, so unused parts need no references.
 * Background and icon each switch either color or sprite, according to their TransitionOptions
 * value. Awake caches the Toggle and LayoutElement that RequireComponent guarantees, so
 * ChangeState depends on Awake having run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.PanTabControl
{
    [RequireComponent(typeof(Toggle))]
    [RequireComponent(typeof(LayoutElement))]
    public class TabItem : MonoBehaviour
    {
        public enum TransitionOptions
        {
            ColorTint,
            SpriteSwap,
        }

        public Sprite ActiveTabBG;
        public Sprite PassiveTabBG;

        public Color ActiveTabBGColor;
        public Color PassiveTabBGColor;

        public Sprite ActiveTabIcon;
        public Sprite PassiveTabIcon;

        public Color ActiveTabIconColor;
        public Color PassiveTabIconColor;

        public float ActiveWidth;
        public float ActiveHeight;
        public float PassiveWidth;
        public float PassiveHeight;

        public int ActiveFontSize;
        public Color ActiveFontColor;

        public int PassiveFontSize;
        public Color PassiveFontColor;

        public Image BackgroundImage;
        public Image TabIconImage;
        public Text TabText;
        
        private Toggle _toggle;

        /// <summary>
        /// TabControl registers this toggle with PanToggleGroup and listens to it; it is set only
        /// in Awake.
        /// </summary>
        public Toggle Toggle
        {
            get => _toggle;
            private set => _toggle = value;
        }

        private LayoutElement _layoutElement;

        public bool HasTabBGImage;
        public bool HasTabIconImage;
        public bool HasTabText;
        public bool HasChangeTabSize;


        public TransitionOptions BackgroundOptions;
        public TransitionOptions IconOptions;

        public void Awake()
        {
            Toggle = GetComponent<Toggle>();
            _layoutElement = GetComponent<LayoutElement>();
        }
        
        public void ChangeState(bool isActive)
        {
            // A selected tab cannot be clicked again, while unselected tabs stay clickable.
            Toggle.interactable = !isActive;
            ToggleBackground(isActive);
            ToggleIcon(isActive);
            ToggleText(isActive);
            ToggleLayout(isActive);
        }

        private void ToggleLayout(bool isActive)
        {
            if(!HasChangeTabSize)
                return;
            
            // Sets only minimums, so a layout group can still make the tab larger than these
            // sizes.
            _layoutElement.minWidth = isActive ? ActiveWidth : PassiveWidth;
            _layoutElement.minHeight = isActive ? ActiveHeight : PassiveHeight;
        }
        
        private void ToggleText(bool isActive)
        {
            if(!HasTabText)
                return;
            
            // TabText must be assigned whenever HasTabText is set, just as the image fields must
            // be for their flags.
            TabText.fontSize = isActive ? ActiveFontSize : PassiveFontSize;
            TabText.color = isActive ? ActiveFontColor : PassiveFontColor;
        }

        private void ToggleBackground(bool isActive)
        {
            if(!HasTabBGImage)
                return;
            
            // Each mode changes one property only: ColorTint leaves the sprite as it was, and
            // SpriteSwap leaves the color as it was.
            switch (BackgroundOptions)
            {
                case TransitionOptions.ColorTint:
                    BackgroundImage.color = isActive ? ActiveTabBGColor : PassiveTabBGColor;
                    break;
                case TransitionOptions.SpriteSwap:
                    BackgroundImage.sprite = isActive ? ActiveTabBG : PassiveTabBG;
                    break;
            }
        }


        private void ToggleIcon(bool isActive)
        {
            if(!HasTabIconImage)
                return;
            
            switch (IconOptions)
            {
                case TransitionOptions.ColorTint:
                    TabIconImage.color = isActive ? ActiveTabIconColor : PassiveTabIconColor;
                    break;
                case TransitionOptions.SpriteSwap:
                    TabIconImage.sprite = isActive ? ActiveTabIcon : PassiveTabIcon;
                    break;
            }
        }
    }
}
