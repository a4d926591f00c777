/*
 * A settings popup for vibration, profile picture and name, a privacy link and restore purchases.
 * Open fills the view from SettingsParams and leaderboard data and attaches listeners. Close saves
 * the name and picture index through the params controller and removes those listeners, so the
 * next Open does not stack duplicates. The picture cycles through the leaderboard's character
 * icons, wrapping at both ends.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Models.NavParams;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Variations.HR.Components;
using LeaderboardSystem.Variations.HR.Controllers;
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.PanNavigation.Models;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Popups
{
    public class SettingsPopup : PopupView
    {
        #region Fields

        [SerializeField] private Sprite[] _vibrationImages;
        [SerializeField] private Image _profileImage;
        [SerializeField] private Button _decrementButton;
        [SerializeField] private Button _incrementButton;
        [SerializeField] private Button _vibrationToggle;
        [SerializeField] private Button _privacyButton;
        [SerializeField] private Button _restoreButton;
        [SerializeField] private GameObject _profileDataParent;
        [SerializeField] private GameObject _privacyContainer;
        [SerializeField] private InputField _nameInputField;

        private Sprite[] _sprites;
        private Button[] _buttons;
        private int _currentProfileSpriteIndex;

        private Image _vibrationToggleImage;
        private SettingsParams _params;

        #endregion

        #region Messages

        protected override void Open(PopupParams popupParams)
        {
            // Only SettingsParams initialise the view. Close reads _params, so a SettingsParams
            // open must have happened before any Close.
            if (popupParams is SettingsParams settingsParams)
            {
                InitializeInfo(settingsParams);
            }

            // Reported on every open, including opens without SettingsParams.
            ReportManager.ReportButtonClick("设置页button", "", "设置", 1);
            
            base.Open(popupParams);
        }

        protected override void Close()
        {
            // Saves again even if onEndEdit already saved, so the latest text and picture index
            // win.
            _params.controller.SaveProfileInformation(_nameInputField.text, _currentProfileSpriteIndex);
            Dispose();
            base.Close();
        }

        #endregion

        #region Implementation

        private void InitializeInfo(SettingsParams parameters)
        {
            ToggleLeaderboardRelatedButtons();
            ToggleShopRelatedButtons();

            // Icons are fetched on the first open and reused afterwards.
            if (_sprites.IsNullOrEmpty())
            {
                _sprites = SingletonBehaviour<LeaderboardControllerHR>.Instance.CharacterIcons.Icons;
            }
            
            _params = parameters;
            _currentProfileSpriteIndex = Singleton<LeaderboardDataHR>.Instance.ProfilePicture;
            // The stored picture index is used directly as an index into the icon array.
            _profileImage.sprite = _sprites[_currentProfileSpriteIndex];
            
            _nameInputField.text = Singleton<LeaderboardDataHR>.Instance.PlayerName;

            // Takes the second Image under the toggle, inactive ones included, as the icon to
            // swap, so the toggle needs at least two Images.
            _vibrationToggleImage = _vibrationToggle.GetComponentsInChildren<Image>(true)[1];
            // Sprite 1 stands for vibration on and sprite 0 for off.
            _vibrationToggleImage.sprite = _vibrationImages[PlayerData.Instance.Vibration ? 1 : 0];

            AddListeners();
        }

        private void Dispose()
        {
            foreach (var element in _buttons)
            {
                element.onClick.RemoveAllListeners();
            }

            _nameInputField.onEndEdit.RemoveAllListeners();
        }

        #endregion

        #region Click Functions

        private void AddListeners()
        {
            // The list is built once and reused by Dispose to clear each button's listeners.
            if (_buttons == null || _buttons.Length == 0)
            {
                _buttons = new Button[]
                {
                    _decrementButton,
                    _incrementButton,
                    _vibrationToggle,
                    _privacyButton,
                    _restoreButton,
                };
            }

            _vibrationToggle.onClick.AddListener(ToggleVibration);
            _decrementButton.onClick.AddListener(() =>
            {
                ChangePictureShown(-1);
            });
            _incrementButton.onClick.AddListener(() =>
            {
                ChangePictureShown(1);    
            });
            _privacyButton.onClick.AddListener(()=>Application.OpenURL(_params.privacyUrl));

            // Bound to the ShopController instance present at this Open.
            _restoreButton.onClick.AddListener(SingletonBehaviour<ShopController>.Instance.RestorePurchases);

            // Saves as soon as name editing ends, using the picture index current at that moment.
            _nameInputField.onEndEdit.AddListener((string username) =>
            {
                _params.controller.SaveProfileInformation(username, _currentProfileSpriteIndex);
            });
        }

        #endregion

        #region Helper Methods

        private void ToggleVibration()
        {
            PlayerData.Instance.Vibration = !PlayerData.Instance.Vibration;
            _vibrationToggleImage.sprite = _vibrationImages[PlayerData.Instance.Vibration ? 1 : 0];
        }

        private void ChangePictureShown(int direction)
        {
            // Wraps in both directions. With 5 icons, index 0 with -1 gives 4 and index 4 with +1
            // gives 0; otherwise the step is simply added.
            _currentProfileSpriteIndex = direction < 0 
                ? (_currentProfileSpriteIndex == 0 ? _sprites.Length - 1 : _currentProfileSpriteIndex + direction) 
                : (_currentProfileSpriteIndex == _sprites.Length - 1 ? 0 : _currentProfileSpriteIndex + direction);
            
            _profileImage.sprite = _sprites[_currentProfileSpriteIndex];
        }

        private void ToggleShopRelatedButtons()
        {
            var shopEnabled = Singleton<GameConfig>.Instance.ShopEnabled;

            // The restore button is hidden on every open; only the privacy area follows
            // ShopEnabled.
            _restoreButton.gameObject.SetActive(false);
            _privacyContainer.SetActive(shopEnabled);
        }

        private void ToggleLeaderboardRelatedButtons()
        {
            // The profile name and picture controls appear only when the leaderboard is enabled.
            _profileDataParent.SetActive(Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled);
        }

#endregion
    }
}
