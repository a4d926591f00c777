/*
 * The main menu panel. While open, it mirrors the vibration setting, shows the joker button once
 * game data has loaded, displays the main camera's render texture, and opens the level-up popup on
 * level changes. Open subscribes to the level and render-texture events and Close unsubscribes, so
 * each Open needs a matching Close.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Assets.Game.Scripts.WindowsBuild;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.UI.Slider;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using RocketLog;
using SRF;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace Game.Scripts.UI.Panels
{
    public class MainMenuPanel : PanelView
    {
        #region Fields

        [SerializeField] private Toggle _vibrationToggle;
        [SerializeField] private GameObject _jokerButton;
        [SerializeField] private Button _shopButton;
        [SerializeField] private GameObject _fullScreenBlocker;
        [SerializeField] private RawImage _renderTextureImage;
        [SerializeField] private NewCarouselSlider _carouselSlider;

        public Button ShopButton => _shopButton;

        private RocLog Log = new RocLog(nameof(MainMenuPanel), DebugLevels.Debug);

        #endregion

        #region Messages

        protected override void Open(PanelParams panelParams)
        {
            // The toggle is inverted: on means vibration off. OnVibrationToggled writes the value
            // back with the same inversion.
            _vibrationToggle.isOn = !PlayerData.Instance.Vibration;
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(JokerValueUpdated);
            PlayerData.PlayerLevelChanged += OnPlayerLevelChanged;
            SingletonBehaviour<MainCameraController>.Instance.RenderTextureAdjust += OnAdjustRenderTexture;
            // Applies the current target texture immediately, since the event reports only later
            // changes.
            OnAdjustRenderTexture(Camera.main.targetTexture);
            base.Open(panelParams);
        }

        protected override void Close()
        {
            PlayerData.PlayerLevelChanged -= OnPlayerLevelChanged;
            SingletonBehaviour<MainCameraController>.Instance.RenderTextureAdjust -= OnAdjustRenderTexture;
            base.Close();
            OnClosed();
        }

        #endregion

        #region ClickFunctions

        private void OnAdjustRenderTexture(RenderTexture texture)
        {
            _renderTextureImage.texture = texture;
        }
        
        private void OnPlayerLevelChanged(int level, int diff)
        {
            // Level and difference are ignored; every level change queues the same overlay popup.
            Nav.Popup.Register("LevelUpPopup", NavigationType.Overlay);
        }

        public void OnLeaderboardButtonClicked()
        {
            Nav.Popup.Register("LeaderboardPopup", NavigationType.Overlay);
        }
        
        private void JokerValueUpdated()
        {
            // Runs through DoAfterDataLoaded, so the config flag is read only after data loading.
            _jokerButton.SetActive(Singleton<GameConfig>.Instance.JokerEnabled);
        }
        
        public void OnVibrationToggled(bool value)
        {
            PlayerData.Instance.Vibration = !value;
        }

        #endregion

    }
}
