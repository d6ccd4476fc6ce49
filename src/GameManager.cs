/*
 * Detects when the player drops out of view and runs the game-over sequence. Start fills in any
 * missing player, camera and GameOverUI references by tag, Camera.main and type search. While the
 * game is not over, Update compares the player's Y against the camera's visible bottom minus
 * deathOffsetY each frame. GameOver sets a one-way flag, disables the PlatformerPlayer script,
 * zeroes the Rigidbody2D velocity and shows the GameOverUI, and other scripts read the flag
 * through the static Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [Header("玩家引用")]
    [SerializeField] private Transform player;

    [Header("相机引用")]
    [SerializeField] private Camera mainCamera;

    [Header("UI引用")]
    [SerializeField] private GameOverUI gameOverUI;

    [Header("检测设置")]
    [SerializeField] private float deathOffsetY = 2f; // 玩家掉落多少单位算游戏结束

    private bool isGameOver = false;

    public static GameManager Instance { get; private set; }

    void Awake()
    {
        // The first instance to wake becomes Instance. Any later GameManager destroys its whole
        // GameObject, along with every other component on it.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (player == null)
        {
            GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
            if (playerObj != null)
            {
                player = playerObj.transform;
                Debug.Log("GameManager: Found player automatically");
            }
            else
            {
                Debug.LogError("GameManager: Player not found! Make sure player has 'Player' tag.");
            }
        }

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
            if (mainCamera != null)
            {
                Debug.Log("GameManager: Found camera automatically");
            }
            else
            {
                Debug.LogError("GameManager: Main camera not found!");
            }
        }

        if (gameOverUI == null)
        {
            gameOverUI = FindObjectOfType<GameOverUI>();
            if (gameOverUI != null)
            {
                Debug.Log("GameManager: Found GameOverUI automatically");
            }
            else
            {
                Debug.LogWarning("GameManager: GameOverUI not found! Please assign it in the Inspector.");
            }
        }
    }

    void Update()
    {
        // 测试用：按T键直接触发Game Over
        if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("Manual Game Over test triggered!");
            GameOver();
        }

        // The check stops once the game is over, and it never runs if Start could not find the
        // player or camera.
        if (!isGameOver && player != null && mainCamera != null)
        {
            CheckPlayerOutOfBounds();
        }
    }

    void CheckPlayerOutOfBounds()
    {
        if (player == null || mainCamera == null) return;

        // 获取玩家Y坐标
        float playerY = player.position.y;

        // 计算相机视口底部的世界坐标
        float cameraBottomY;
        // An orthographic camera's half-height is orthographicSize, so camera y=3, size 5 and
        // offset 2 give a limit of 3-5-2 = -4.
        if (mainCamera.orthographic)
        {
            // 正交相机
            cameraBottomY = mainCamera.transform.position.y - mainCamera.orthographicSize - deathOffsetY;
        }
        else
        {
            // 透视相机，计算近似值
            float distance = Mathf.Abs(mainCamera.transform.position.z);
            // Viewport (0,0) is projected at a depth equal to the camera's distance from z=0,
            // which gives the bottom edge on the z=0 plane for a camera looking along z.
            cameraBottomY = mainCamera.ViewportToWorldPoint(new Vector3(0, 0, distance)).y - deathOffsetY;
        }

        // 调试信息（按F3输出）
        if (Input.GetKeyDown(KeyCode.F3))
        {
            Debug.Log("=== Debug Info ===");
            Debug.Log($"Player Y: {playerY}");
            Debug.Log($"Camera Bottom Y: {cameraBottomY}");
            Debug.Log($"Difference: {playerY - cameraBottomY}");
            Debug.Log($"Is Out of Bounds: {playerY < cameraBottomY}");
            Debug.Log($"Game Over UI assigned: {gameOverUI != null}");
            if (gameOverUI != null)
            {
                Debug.Log($"Game Over UI active: {gameOverUI.gameObject.activeSelf}");
            }
        }

        // 检查玩家是否低于相机底部
        if (playerY < cameraBottomY)
        {
            Debug.Log($"Player fell out! Player Y: {playerY}, Camera Bottom: {cameraBottomY}");
            GameOver();
        }
    }

    public void GameOver()
    {
        // Repeated calls from the fall check, the T key or other scripts return here, so the
        // sequence runs once.
        if (isGameOver)
        {
            Debug.Log("GameOver called but already game over");
            return;
        }

        isGameOver = true;
        Debug.Log("=== GAME OVER ===");
        Debug.Log("Game Over! Player fell out of camera bounds.");

        // 禁用玩家控制
        if (player != null)
        {
            PlatformerPlayer playerController = player.GetComponent<PlatformerPlayer>();
            if (playerController != null)
            {
                // Disabling the script stops its Update and FixedUpdate, so it neither reads jump
                // input nor changes gravityScale any more.
                playerController.enabled = false;
                Debug.Log("Player controller disabled");
            }

            // 冻结物理运动（可选）
            Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                // Only the current velocity is cleared. The body stays dynamic, so gravity can
                // move it again afterwards.
                rb.velocity = Vector2.zero;
                Debug.Log("Player velocity set to zero");
            }
        }
        else
        {
            Debug.LogWarning("Player is null in GameOver!");
        }

        // 显示游戏结束UI
        if (gameOverUI != null)
        {
            gameOverUI.Show();
            Debug.Log("Game Over UI activated!");
        }
        else
        {
            Debug.LogError("Game Over UI is NULL! Please assign it in the Inspector.");
        }
    }

    /// <summary>
    /// Reloads the active scene by build index, the same way as GameOverUI's restart button.
    /// </summary>
    public void RestartLevel()
    {
        // 重新加载当前场景
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // 供外部查询游戏是否已结束
    public bool IsGameOver()
    {
        return isGameOver;
    }
}
