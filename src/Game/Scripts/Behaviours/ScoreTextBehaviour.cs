/*
 * Keeps the score and high-score texts in step with PlayerData events. Enabling subscribes to
 * score, high-score, level-start and game-over events and schedules a refresh once game data has
 * loaded. Each refresh writes both values, formatted to two places, and then changes which text
 * receives score updates. Disabling removes the subscriptions.
 */
using Game.Scripts.Models;
using Fentator.FloatingPoint;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Behaviours
{
    public class ScoreTextBehaviour : MonoBehaviour
    {
        [SerializeField] private Text _scoreText;
        [SerializeField] private Text _highScoreText;
        private Text _previousScoreText;

        private void OnEnable()
        {
            PlayerData.HighScoreChanged += UpdateHighScore;
            PlayerData.SessionScoreUpdated += UpdateScore;
            PlayerData.ScoreChanged += UpdateScore;

            LevelBehaviour.Instantiated += OnLevelStarted;
            Controllers.BallSortingController.GameOver += Recycle;
            
            // Remembers the score text as it is before any refresh reassigns _scoreText.
            _previousScoreText = _scoreText;
            
            Controllers.GameController.Instance.DoAfterDataLoaded(Recycle);
        }

        private void OnDisable()
        {
            PlayerData.HighScoreChanged -= UpdateHighScore;
            PlayerData.ScoreChanged -= UpdateScore;
            PlayerData.SessionScoreUpdated -= UpdateScore;
            
            LevelBehaviour.Instantiated -= OnLevelStarted;
            Controllers.BallSortingController.GameOver -= Recycle;
        }

        private void OnLevelStarted(RalriNex.Packages.LevelSystem.LevelBaseBehaviour level)
        {
            // Deferred so the refresh reads PlayerData only after the data has loaded.
            Controllers.GameController.Instance.DoAfterDataLoaded(() =>
            {
                Recycle();
            });
        }

        private void Recycle()
        {
            UpdateScore(PlayerData.Score);
            UpdateHighScore(PlayerData.HighScore);
            ToggleGameMode();
        }

        private void UpdateHighScore(ScientificFloat highScore)
        {
            _highScoreText.text = highScore.Beautify(2);
        }

        private void UpdateScore(ScientificFloat score)
        {
            _scoreText.text = score.Beautify(2);
        }

        private void ToggleGameMode()
        {
            // Hides the original score text's parent and shows the high-score parent. From here
            // on, UpdateScore writes into the high-score text.
            _previousScoreText = _scoreText;
            _previousScoreText.transform.parent.gameObject.SetActive(false);
            
            _scoreText = _highScoreText;
            _highScoreText.transform.parent.gameObject.SetActive(true);
            
            // Removing both handlers before re-adding ScoreChanged leaves exactly one score
            // subscription, whatever was subscribed before, and drops SessionScoreUpdated.
            PlayerData.SessionScoreUpdated -= UpdateScore;
            PlayerData.ScoreChanged -= UpdateScore;
            PlayerData.ScoreChanged += UpdateScore;
        }
    }
}
