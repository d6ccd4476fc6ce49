/*
 * Tracks which of three colour masks the player wears, takes keyboard or cycle requests to change
 * it, and enforces death-zone colour rules. Per-level flags decide which masks are available, and
 * Start moves the inspector state to an available one and announces it. Each change that passes
 * the checks goes through SetState, which fires OnStateChanged, swaps the sprite, and plays the
 * particle effect and switch sound. Another object reports a zone through SetCurrentDeathZone and
 * ClearDeathZone. While a zone is set, keyboard switching is ignored. A wrong colour on entry, or
 * a wrong switch while fully inside, calls KillPlayer, which stops movement and tells GameManager
 * the game is over.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 玩家状态系统
/// 实现3种玩家状态的定义和切换逻辑
/// </summary>
public class PlayerStateSystem : MonoBehaviour
{
    /// <summary>
    /// 玩家状态枚举 - 3色面具类型
    /// </summary>
    public enum PlayerState
    {
        Red,    // 红色状态
        Blue,   // 蓝色状态
        Yellow  // 黄色状态
    }

    [Header("当前状态")]
    [SerializeField] private PlayerState currentState;

    [Header("状态循环顺序")]
    [SerializeField] private PlayerState[] stateCycle = { PlayerState.Red, PlayerState.Blue, PlayerState.Yellow };

    [Header("本关可切换的面具（关卡递进用）")]
    [Tooltip("勾选后本关可用 Q 键切换蓝面具")]
    [SerializeField] private bool canSwitchToBlue = true;
    [Tooltip("勾选后本关可用 W 键切换红面具")]
    [SerializeField] private bool canSwitchToRed = true;
    [Tooltip("勾选后本关可用 E 键切换黄面具")]
    [SerializeField] private bool canSwitchToYellow = true;

    // Public Properties
    public PlayerState CurrentState { get { return currentState; } }

    [Header("Sprite引用")]
    [SerializeField] private Sprite redSprite;
    [SerializeField] private Sprite blueSprite;
    [SerializeField] private Sprite yellowSprite;

    [Header("特效")]
    [SerializeField] private ParticleSystem switchEffect;

    [Header("事件")]
    public UnityEvent<PlayerState> OnStateChanged;
    public UnityEvent OnEnterDeathZone;
    public UnityEvent OnPlayerDeath;

    /// <summary>
    /// Set by SetCurrentDeathZone and cleared by ClearDeathZone. Any non-null value blocks keyboard
    /// switching, whether the player is partly or fully inside.
    /// </summary>
    private DeathZone currentDeathZone;
    /// <summary>
    /// SetState punishes a switch to a colour other than the zone's RequiredState only while this
    /// is true.
    /// </summary>
    private bool isFullyInsideDeathZone;

    void Start()
    {
        InitializeState();
    }

    void Update()
    {
        HandleStateInput();
    }

    /// <summary>
    /// 初始化状态，若当前状态本关不可用则设为第一个可用状态
    /// </summary>
    private void InitializeState()
    {
        // Keeps a level from starting in a mask it disallows. For example, inspector Red with
        // canSwitchToRed off and canSwitchToBlue on starts as Blue.
        if (!IsStateAvailable(currentState))
        {
            currentState = GetFirstAvailableState();
        }
        // Fired here even though nothing changed, so listeners receive the starting state; no
        // effect or sound plays at start.
        OnStateChanged?.Invoke(currentState);
        UpdatePlayerVisual();
    }

    /// <summary>
    /// 判断某状态本关是否可用
    /// </summary>
    public bool IsStateAvailable(PlayerState state)
    {
        switch (state)
        {
            case PlayerState.Blue: return canSwitchToBlue;
            case PlayerState.Red: return canSwitchToRed;
            case PlayerState.Yellow: return canSwitchToYellow;
            default: return false;
        }
    }

    /// <summary>
    /// 获取第一个可用状态（用于初始化）
    /// </summary>
    private PlayerState GetFirstAvailableState()
    {
        if (canSwitchToBlue) return PlayerState.Blue;
        if (canSwitchToRed) return PlayerState.Red;
        if (canSwitchToYellow) return PlayerState.Yellow;
        // With every flag off, the inspector value is kept even though IsStateAvailable rejects
        // it.
        return currentState;
    }

    /// <summary>
    /// 处理 Q/W/E 及数字键的面具切换输入（在死亡区域内不响应）
    /// </summary>
    private void HandleStateInput()
    {
        if (currentDeathZone != null) return;

        // The else-if chain handles at most one key per frame, with Q checked first, and each key
        // works only while its mask's flag is on.
        if (canSwitchToBlue && Input.GetKeyDown(KeyCode.Q))
        {
            SetState(PlayerState.Blue);
        }
        else if (canSwitchToRed && Input.GetKeyDown(KeyCode.W))
        {
            SetState(PlayerState.Red);
        }
        else if (canSwitchToYellow && Input.GetKeyDown(KeyCode.E))
        {
            SetState(PlayerState.Yellow);
        }
        // 数字键备用
        else if (canSwitchToRed && Input.GetKeyDown(KeyCode.Alpha1))
            SetState(PlayerState.Red);
        else if (canSwitchToBlue && Input.GetKeyDown(KeyCode.Alpha2))
            SetState(PlayerState.Blue);
        else if (canSwitchToYellow && Input.GetKeyDown(KeyCode.Alpha3))
            SetState(PlayerState.Yellow);
    }

    /// <summary>
    /// 按 stateCycle 切换到下一个可用状态（供 UI 循环按钮调用）
    /// </summary>
    public void CycleToNextState()
    {
        for (int i = 0; i < stateCycle.Length; i++)
        {
            // Searches forward from the current index, wrapping around. With the default order and
            // current Blue (index 1), i=0 gives index 2, Yellow; if Yellow is off, i=1 gives
            // (1+1+1)%3=0, Red. The last step lands on the current state, which SetState ignores.
            // If the current state is missing from the array, IndexOf yields -1 and the search
            // starts at index 0.
            int nextIdx = (Array.IndexOf(stateCycle, currentState) + 1 + i) % stateCycle.Length;
            PlayerState next = stateCycle[nextIdx];
            if (IsStateAvailable(next))
            {
                SetState(next);
                return;
            }
        }
    }

    /// <summary>
    /// 按 stateCycle 切换到上一个可用状态
    /// </summary>
    public void CycleToPreviousState()
    {
        for (int i = 0; i < stateCycle.Length; i++)
        {
            // Adding twice the length keeps the dividend non-negative before the modulo; even the
            // smallest case, IndexOf -1 with i = Length-1, gives Length-1. With current Red (index
            // 0) and i=0: (0-1+6)%3=2, Yellow.
            int prevIdx = (Array.IndexOf(stateCycle, currentState) - 1 - i + stateCycle.Length * 2) % stateCycle.Length;
            PlayerState prev = stateCycle[prevIdx];
            if (IsStateAvailable(prev))
            {
                SetState(prev);
                return;
            }
        }
    }

    /// <summary>
    /// 设置玩家状态（核心方法）
    /// </summary>
    public void SetState(PlayerState newState)
    {
        // A request for the current state does nothing: no event, sprite update, effect or sound.
        if (currentState == newState) return;

        // 检查是否在死亡区域内尝试切换
        if (isFullyInsideDeathZone && currentDeathZone != null)
        {
            // A wrong switch while fully inside kills the player and leaves currentState
            // unchanged; with only partial overlap any switch goes through. Such calls come from
            // cycling or outside callers, since keyboard input is already blocked in a zone.
            if (newState != currentDeathZone.RequiredState)
            {
                Debug.Log($"Cannot change to {newState} inside death zone! Required: {currentDeathZone.RequiredState}");
                KillPlayer();
                return;
            }
        }

        currentState = newState;
        OnStateChanged?.Invoke(currentState);
        UpdatePlayerVisual();
        PlaySwitchEffect();
        if (AudioManager.Instance != null) AudioManager.Instance.PlaySwitchMaskSound();
        
        Debug.Log($"Player state changed to: {currentState}");
    }

    /// <summary>
    /// 更新玩家外观
    /// </summary>
    private void UpdatePlayerVisual()
    {
        // Without a SpriteRenderer on this object the visual update is skipped.
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null) return;

        switch (currentState)
        {
            case PlayerState.Red:
                // A missing sprite leaves the previous sprite shown instead of clearing it.
                if (redSprite != null) spriteRenderer.sprite = redSprite;
                break;
            case PlayerState.Blue:
                if (blueSprite != null) spriteRenderer.sprite = blueSprite;
                break;
            case PlayerState.Yellow:
                if (yellowSprite != null) spriteRenderer.sprite = yellowSprite;
                break;
        }
    }

    /// <summary>
    /// 播放切换特效
    /// </summary>
    private void PlaySwitchEffect()
    {
        if (switchEffect != null)
        {
            switchEffect.Play();
        }
    }

    /// <summary>
    /// 检查当前状态是否匹配要求
    /// </summary>
    public bool CheckStateMatch(PlayerState requiredState)
    {
        return currentState == requiredState;
    }

    /// <summary>
    /// 处理进入死亡区域
    /// </summary>
    public void HandleDeathZoneEnter(PlayerState requiredState)
    {
        // A matching state does nothing. On a mismatch OnEnterDeathZone fires before the death
        // sequence, so its listeners run ahead of OnPlayerDeath's.
        if (!CheckStateMatch(requiredState))
        {
            Debug.Log($"Wrong color when entering death zone! Current: {currentState}, Required: {requiredState}");
            OnEnterDeathZone?.Invoke();
            KillPlayer();
        }
    }

    /// <summary>
    /// 设置当前死亡区域
    /// </summary>
    public void SetCurrentDeathZone(DeathZone deathZone, bool fullyInside)
    {
        // Passing null with fullyInside false has the same effect as ClearDeathZone, apart from
        // the log.
        currentDeathZone = deathZone;
        isFullyInsideDeathZone = fullyInside;

        if (deathZone != null)
        {
            Debug.Log($"Player in death zone. Color switching disabled. Required: {deathZone.RequiredState}");
        }
    }

    /// <summary>
    /// 清除当前死亡区域
    /// </summary>
    public void ClearDeathZone()
    {
        currentDeathZone = null;
        isFullyInsideDeathZone = false;
        Debug.Log("Player left death zone. Color switching enabled.");
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    private void KillPlayer()
    {
        Debug.Log("Player died! Wrong state in death zone.");
        
        // Listeners run before movement is disabled and before GameManager is told.
        OnPlayerDeath?.Invoke();

        // 禁用移动
        PlatformerPlayer movement;
        if (TryGetComponent<PlatformerPlayer>(out movement))
        {
            movement.enabled = false;
        }

        // 停止移动
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // Expects a Rigidbody2D on this object; zeroing its velocity halts motion left over once
        // the movement script is disabled.
        rb.velocity = Vector2.zero;

        // 通知GameManager游戏结束
        if (GameManager.Instance != null)
        {
            // SceneLoader polls this game-over flag to pause its level timer.
            GameManager.Instance.GameOver();
        }
    }
}
