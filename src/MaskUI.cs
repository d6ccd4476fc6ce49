/*
 * Shows which colour mask the player currently has. Start finds the PlayerStateSystem from the
 * Inspector or from the Player-tagged object, subscribes to its OnStateChanged event and applies
 * CurrentState once. OnDestroy removes that listener. UpdateMaskUI turns on the element matching
 * Red, Blue or Yellow and turns off the others, using the GameObject fields if any is set and the
 * Image fields otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskUI : MonoBehaviour
{
    [Header("面具UI引用")]
    [SerializeField] private GameObject redMaskUI;
    [SerializeField] private GameObject blueMaskUI;
    [SerializeField] private GameObject yellowMaskUI;

    [Header("玩家状态系统引用")]
    [SerializeField] private PlayerStateSystem playerStateSystem;

    [Header("可选：使用Image组件（如果使用Image而不是GameObject）")]
    [SerializeField] private Image redMaskImage;
    [SerializeField] private Image blueMaskImage;
    [SerializeField] private Image yellowMaskImage;

    void Start()
    {
        // 如果没有在Inspector中引用玩家状态系统，尝试自动查找
        if (playerStateSystem == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                playerStateSystem = player.GetComponent<PlayerStateSystem>();
            }
        }

        if (playerStateSystem == null)
        {
            Debug.LogError("MaskUI: PlayerStateSystem not found! Please assign it in the Inspector.");
            // Returning here skips the subscription and the first update, so the masks never
            // change. The null check in OnDestroy still makes cleanup a no-op in this case.
            return;
        }

        // 订阅状态改变事件
        playerStateSystem.OnStateChanged.AddListener(OnPlayerStateChanged);

        // 立即更新一次当前状态
        UpdateMaskUI(playerStateSystem.CurrentState);
    }

    void OnDestroy()
    {
        // 取消订阅事件，防止内存泄漏
        if (playerStateSystem != null)
        {
            playerStateSystem.OnStateChanged.RemoveListener(OnPlayerStateChanged);
        }
    }

    // 状态改变回调
    private void OnPlayerStateChanged(PlayerStateSystem.PlayerState newState)
    {
        UpdateMaskUI(newState);
    }

    // 根据状态更新UI显示
    private void UpdateMaskUI(PlayerStateSystem.PlayerState currentState)
    {
        // 方法1：使用GameObject激活/隐藏（适用于Prefab或复杂UI）
        if (redMaskUI != null || blueMaskUI != null || yellowMaskUI != null)
        {
            // Once any GameObject field is set, the Image fields are ignored. For example, with
            // only redMaskUI and blueMaskImage assigned, blue never shows. A state other than Red,
            // Blue or Yellow turns off every assigned element.
            if (redMaskUI != null)
                redMaskUI.SetActive(currentState == PlayerStateSystem.PlayerState.Red);

            if (blueMaskUI != null)
                blueMaskUI.SetActive(currentState == PlayerStateSystem.PlayerState.Blue);

            if (yellowMaskUI != null)
                yellowMaskUI.SetActive(currentState == PlayerStateSystem.PlayerState.Yellow);
        }
        // 方法2：使用Image组件的显示/隐藏（适用于简单图片）
        else if (redMaskImage != null || blueMaskImage != null || yellowMaskImage != null)
        {
            // The Image's whole GameObject is toggled, not just the Image component, so anything
            // else on that object is hidden with it.
            if (redMaskImage != null)
                redMaskImage.gameObject.SetActive(currentState == PlayerStateSystem.PlayerState.Red);

            if (blueMaskImage != null)
                blueMaskImage.gameObject.SetActive(currentState == PlayerStateSystem.PlayerState.Blue);

            if (yellowMaskImage != null)
                yellowMaskImage.gameObject.SetActive(currentState == PlayerStateSystem.PlayerState.Yellow);
        }
        else
        {
            Debug.LogWarning("MaskUI: No mask UI assigned! Please assign mask GameObjects or Images in the Inspector.");
        }
    }
}
