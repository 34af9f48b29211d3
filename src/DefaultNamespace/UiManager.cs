using TMPro;
using UnityEngine;

namespace DefaultNamespace
{
    /// <summary>
    /// Starts play when the game scene starts and ends it with the game-over panel.
    /// </summary>
    public class UiManager : MonoSingleton<UiManager>
    {
        [SerializeField] private GameObject _gameOverPanel;
        [SerializeField] private TMP_Text _scoreText;

        public bool isGamePlaying;

        private void Start()
        {
            isGamePlaying = true;
            AudioManager.Instance.PlayGameStartClip();
        }

        public void ShowGameOverPanel(int score)
        {
            isGamePlaying = false;
            _gameOverPanel.SetActive(true);
            _scoreText.text = score.ToString();
            AudioManager.Instance.PlayGameOverClip();
        }
    }
}
