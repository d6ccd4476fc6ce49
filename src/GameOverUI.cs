/*
 * Controls the game-over panel. Start fills missing text and restart-button references from
 * children, hooks the button to reload the active scene by build index, sets the text and then
 * hides its own GameObject. GameManager later calls Show to reactivate it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverUI : MonoBehaviour
{
    [Header("UI组件")]
    [SerializeField] private TextMeshProUGUI gameOverText;
    [SerializeField] private Button restartButton;

    /// <summary>
    /// Start runs the first time the object is active. If the panel begins inactive, Start would
    /// run on the first Show and hide the panel again at its end.
    /// </summary>
    void Start()
    {
        // 自动查找组件（如果没有在Inspector中分配）
        if (gameOverText == null)
        {
            gameOverText = GetComponentInChildren<TextMeshProUGUI>();
        }

        if (restartButton == null)
        {
            // GetComponentInChildren also searches this object itself and takes the first Button
            // it finds.
            restartButton = GetComponentInChildren<Button>();
        }

        // 设置按钮事件
        if (restartButton != null)
        {
            restartButton.onClick.AddListener(OnRestartButtonClicked);
        }
        else
        {
            Debug.LogWarning("GameOverUI: Restart Button not found! Please assign it in the Inspector.");
        }

        // 设置文本
        if (gameOverText != null)
        {
            gameOverText.text = "Game Over";
        }
        else
        {
            Debug.LogWarning("GameOverUI: Game Over Text not found! Please assign it in the Inspector.");
        }

        // 初始时隐藏
        gameObject.SetActive(false);
    }

    // 重新开始按钮点击回调
    private void OnRestartButtonClicked()
    {
        // 重新加载当前场景
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // 显示UI
    public void Show()
    {
        gameObject.SetActive(true);
    }

    // 隐藏UI
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
