/*
 * Decides when to offer or start a ball shuffle after the player levels up. On each
 * PlayerLevelChanged, OnLevelUp waits until no merge is running and then 2 more seconds. It then
 * checks whether the level has reached PlayerData.NextShuffleCheckLevel; if so it may open
 * ShufflePopup. If no popup opens, it checks the auto-shuffle window. OnShuffleStarted carries the
 * number of balls or pairs to shuffle.
 */
using System;
using System.Linq;
using Assets.Game.Scripts.Enums;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.UI.Popups;
using RocketCoroutine;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RocketLog;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class ShuffleController : MonoBehaviour
    {
        public static event Action<int> OnShuffleStarted;
        
        private RocLog Log = new RocLog("ShuffleController");


        void OnEnable()
        {
            PlayerData.PlayerLevelChanged += OnLevelUp;
        }

        void OnDisable()
        {
            PlayerData.PlayerLevelChanged -= OnLevelUp;
        }

        private void AutoShuffle()
        {
            OnShuffleStarted?.Invoke(Singleton<GameConfig>.Instance.AutoShuffleAmountOfBallsToShuffle);
            // Moves the next auto-shuffle level past the current window, so the same window does
            // not trigger again.
            PlayerData.NextAutoShuffleCheck = PlayerData.PlayerLevel + Singleton<GameConfig>.Instance.AutoShuffleLevelAmount;
        }

        bool TryOpenShufflePopup()
        {
            Log.Debug("Shuffle Check => Entering Ball Check");

            // The popup is offered only when enough balls are on the board and no multiplier timer
            // is running; otherwise the next check is pushed further out.
            if (GameController.Instance.CurrentLevel.BallSortingController.Balls.Count >= Singleton<GameConfig>.Instance.BallAmountForShuffleCheck
                && !MultiplierController.Instance.IsTimerActive)
            {
                Log.Debug("Popup can be shown");

                Dranolio.Plugins.PanNavigation.Nav.Popup.Register("ShufflePopup");
                Dranolio.Plugins.PanNavigation.Nav.Popup.GetPopupView("ShufflePopup").Closed +=
                    ShufflePopupResult;
                return true;
            }

            Log.Debug("Ball check or timer active check failed, Increasing next level check");
            IncreaseShufflePopupCheckLevel();
            return false;
        }

        void IncreaseShufflePopupCheckLevel()
        {
            PlayerData.NextShuffleCheckLevel =
                PlayerData.PlayerLevel + Singleton<GameConfig>.Instance.LevelAmountBetweenShuffleChecks;
        }

        public void ShufflePopupResult(bool accepted)
        {
            Dranolio.Plugins.PanNavigation.Nav.Popup.GetPopupView("ShufflePopup").Closed -=
                ShufflePopupResult;

            // The next popup check is scheduled whether the player accepted or declined.
            IncreaseShufflePopupCheckLevel();

            if (!accepted)
                return;

            Log.Debug("Shuffle accepted");
            // Syncs the player's multiplier to the controller's value before the shuffle and its
            // multiplier timer begin.
            if (PlayerData.CurrentMultiplier != MultiplierController.Multiplier)
                PlayerData.CurrentMultiplier = MultiplierController.Multiplier;

            OnShuffleStarted?.Invoke(Singleton<GameConfig>.Instance .BallPairsCountToShuffle);
            // The Shuffle multiplier timer starts 0.75 seconds after the shuffle event.
            CoroutineController.DoAfterGivenTime(0.75f,
                () => { MultiplierController.Instance.StartTimer(MultiplierSource.Shuffle); });
        }

        private void OnLevelUp(int level, int diff)
        {
            CoroutineController.DoAfterCondition(() => !BallSortingController.Merging, () =>
            {
                CoroutineController.DoAfterGivenTime(2f, () =>
                {
                    if (level >= PlayerData.NextShuffleCheckLevel)
                    {
                        // An opened popup ends this check, so a popup and an auto shuffle never
                        // happen on the same level-up.
                        if (TryOpenShufflePopup())
                            return;
                    }

                    // Auto shuffle fires only inside a window of levels. Example: with
                    // NextAutoShuffleCheck 10 and AutoShuffleLevelAmount 5, levels 10 to 14
                    // trigger it.
                    if (level >= PlayerData.NextAutoShuffleCheck
                        && level < PlayerData.NextAutoShuffleCheck + Singleton<GameConfig>.Instance.AutoShuffleLevelAmount
                        && Singleton<GameConfig>.Instance.AutoShuffleEnabled)
                    {
                        AutoShuffle();
                    }
                    
                });
            });
        }
    }
}
