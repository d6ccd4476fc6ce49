/*
 * Wires a quit button to Application.Quit. Start takes the Inspector reference or falls back to a
 * GameObject named QuitButton, and a click logs a message and then calls QuitGame. QuitGame and
 * QuitGameImmediate can also be called or bound directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScene : MonoBehaviour
{
    [Header("UI按钮")]
    [SerializeField] private Button quitButton;

    [Header("选项")]
    [Tooltip("退出前是否显示确认对话框（仅编辑器）")]
    [SerializeField] private bool showConfirmation = false;

    void Start()
    {
        // 如果没有在Inspector中引用，尝试通过名称查找
        if (quitButton == null)
        {
            // The null-conditional operator leaves quitButton null when no object has that name,
            // which leads to the warning below rather than an exception.
            quitButton = GameObject.Find("QuitButton")?.GetComponent<Button>();
        }

        // 设置按钮事件
        if (quitButton != null)
        {
            quitButton.onClick.AddListener(OnQuitButtonClicked);
        }
        else
        {
            Debug.LogWarning("EndScene: Quit Button not found! Please assign it in the Inspector.");
        }
    }

    // 退出按钮点击回调
    private void OnQuitButtonClicked()
    {
        Debug.Log("Quit button clicked!");
        QuitGame();
    }

    // 退出游戏（外部可调用）
    public void QuitGame()
    {
        // 退出应用程序
        Application.Quit();
    }

    // 立即退出（可以直接绑定到按钮的OnClick事件）
    public void QuitGameImmediate()
    {
        Application.Quit();
    }
}
