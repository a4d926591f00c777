// Settings and profile through the scene as Play builds it: what the player does first, then the rules.
using System;
using System.IO;
using Dranolio.Plugins.PanNavigation;
using Game.Scripts.Models;
using LeaderboardSystem.Variations.HR.Models;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Prefix for the popup's children; Line appends a child name to it and reads the text
        /// after "name: " on the screen.
        /// </summary>
        private const string Popup = "UI/Nav/SettingsPopup/";

        /// <summary>
        /// Waits for the close button so that the following Line reads see the popup's content and
        /// not an empty string.
        /// </summary>
        private static void Open()
        {
            Do("tap SettingsButton");
            Until(() => GameObject.Find("SettingsPopup/CloseButton") != null);
        }

        /// <summary>
        /// Returns only once the popup navigator has no active view, so asserts that follow run
        /// after the popup has closed.
        /// </summary>
        private static void Close()
        {
            Do("tap SettingsPopup/CloseButton");
            Until(() => Nav.Popup.ActiveView == null);
        }


        [Fact]
        public void SettingsButtonOpensThePopupWithTheLeaderboardNameAndPicture()
        {
            // The name and picture are set before the scene is built, so the popup opens with
            // those values already loaded.
            Start(prepare: () =>
            {
                LeaderboardDataHR.Instance.PlayerName = "Bo";
                LeaderboardDataHR.Instance.ProfilePicture = 4;
            });
            Open();
            Assert.Equal("Bo", Line(Popup + "NameInput"));
            Assert.Equal("<Icon4>", Line(Popup + "Picture"));
        }

        [Fact]
        public void ArrowsWrapThroughThePicturesAndClosingSavesNameAndPictureForTheLeaderboard()
        {
            Start(prepare: () => LeaderboardDataHR.Instance.ProfilePicture = 1);
            Open();
            // From picture 1, two steps back give 9, and three steps forward from 9 give 2, so the
            // arrows wrap at both ends.
            Do("tap PreviousPicture", "tap PreviousPicture");
            Assert.Equal("<Icon9>", Line(Popup + "Picture"));
            Do("tap NextPicture", "tap NextPicture", "tap NextPicture");
            Assert.Equal("<Icon2>", Line(Popup + "Picture"));
            Do("type NameInput Ann");
            Close();
            // After Close, the profile's playerName and profilePicture hold the typed name and the
            // shown picture.
            var profile = LeaderboardDataHR.Instance.ProfileHR;
            Assert.Equal("Ann", profile.playerName);
            Assert.Equal(2, profile.profilePicture);
            // Restart keeps the same data folder, so the popup can only show Ann and picture 2 if
            // they were saved.
            Restart();
            Open();
            Assert.Equal("Ann", Line(Popup + "NameInput"));
            Assert.Equal("<Icon2>", Line(Popup + "Picture"));
        }

        [Fact]
        public void MainMenuToggleAndVibrationButtonSwitchTheSettingThatTheVibrationFollows()
        {
            Start();
            // A fresh start has vibration on, and one tap on the main-menu toggle turns it off.
            Do("tap VibrationToggle");
            Assert.False(PlayerData.Instance.Vibration);
            // Logged captures standard error during a throw and three seconds of play; with
            // vibration off, no haptic call may appear.
            Assert.DoesNotContain("performHapticFeedback", Logged(() =>
            {
                Do("throw " + Aim(90));
                Run(3);
            }));
            Open();
            // The popup icon shows the state set from the main menu, because both controls use
            // PlayerData.Instance.Vibration.
            Assert.Equal("<VibrationOff>", Line(Popup + "VibrationButton/Icon"));
            Do("tap VibrationButton");
            Assert.Equal("<VibrationOn>", Line(Popup + "VibrationButton/Icon"));
            Assert.True(PlayerData.Instance.Vibration);
            Close();
            Assert.Contains("performHapticFeedback", Logged(() =>
            {
                Do("throw " + Aim(60));
                Run(3);
            }));
        }

        [Fact]
        public void PrivacyButtonOpensThePrivacyAddress()
        {
            Start();
            Open();
            // Only checks that the tap logs an OpenURL call with the privacy address.
            Assert.Contains("[Application.OpenURL] https://www.google.com", Logged(() => Do("tap PrivacyButton")));
        }

        [Fact]
        public void EmptyNameKeepsTheOldOne()
        {
            Start(prepare: () => LeaderboardDataHR.Instance.PlayerName = "Bo");
            Open();
            // Typing with no text leaves an empty field, which must not replace the name, either
            // while the popup is open or after it closes.
            Do("type NameInput");
            Assert.Equal("Bo", LeaderboardDataHR.Instance.PlayerName);
            Close();
            Assert.Equal("Bo", LeaderboardDataHR.Instance.PlayerName);
        }
    }
}
