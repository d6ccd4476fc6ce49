/*
 * Flashes a red and a yellow beam in strict alternation on a fixed beat. It ends the game if the
 * player touches the lit beam while in a different color state. Update accumulates time and starts
 * one flash coroutine per beat. The coroutine records which color is active, shows that beam for
 * the set duration, then hands the turn to the other color. Every frame, the beam selected by the
 * current turn is tested against the tagged player's collider bounds.
 */
using System.Collections;
using UnityEngine;

public class BeatLight_Level1 : MonoBehaviour
{
    [Header("灯光对象")]
    public GameObject redBeam;      // 红色灯光
    public GameObject yellowBeam;   // 黄色灯光在[Inspector]拖进来

    [Header("时间设置")]
    public float bpm = 80f;         // 节拍速度，决定闪烁频率
    public float duration = 0.2f;   // 灯亮持续时间（这里设为较短，因为是周期闪烁）

    [Header("检测设置")]
    [Tooltip("是否启用死亡检测")]
    public bool enableDeathCheck = true;

    // --- 内部变量 ---
    private float timer;            // 节拍计时器
    private float beatInterval;     // 一拍的时间

     private bool isRedTurn = true;  // 当前轮到谁（true=红，false=黄）
    
    private PlayerStateSystem.PlayerState currentActiveColor; // 当前激活的灯光颜色

    void Start()
    {
        // 计算一拍的时间 (60秒 / BPM)
        // 例如 120 BPM -> 0.5秒一拍
        beatInterval = 60f / bpm;

        // 初始化：关闭所有灯光
        if (redBeam) redBeam.SetActive(false);
        if (yellowBeam) yellowBeam.SetActive(false);
    }

    void Update()
    {
        // 计时器累加
        timer += Time.deltaTime;

        // 如果时间到了一拍的间隔
        if (timer >= beatInterval)
        {
            // 重置计时器（扣除一拍的时间，保证精度）
            timer -= beatInterval;

            // 开始执行这一拍的动作
            StartCoroutine(FlashRoutine());
        }
        
        // 持续检测玩家是否在光束中（如果启用）
        if (enableDeathCheck)
        {
            CheckPlayerInBeam();
        }
    }

    // 专门处理灯光闪烁和切换的协程
    IEnumerator FlashRoutine()
    {
        
         // The turn flips only after the beam turns off, so while a beam is lit isRedTurn still
         // points at it and CheckPlayerInBeam tests the correct one.
         if (isRedTurn)
        {
            // Recorded before activation so that the collision check judges the lit beam by its
            // own color.
            currentActiveColor = PlayerStateSystem.PlayerState.Red;
            // --- 激活红灯 ---
            if (redBeam) redBeam.SetActive(true);

            // 等待持续时间（灯亮着）
            yield return new WaitForSeconds(duration);

            // --- 关闭红灯 ---
            if (redBeam) redBeam.SetActive(false);
        }
        else
        {
            currentActiveColor = PlayerStateSystem.PlayerState.Yellow;
            // --- 激活黄灯 ---
            if (yellowBeam) yellowBeam.SetActive(true);

            // 等待持续时间
            yield return new WaitForSeconds(duration);

            // --- 关闭黄灯 ---
            if (yellowBeam) yellowBeam.SetActive(false);
        }

        // 切换状态：下一拍换个灯亮
        isRedTurn = !isRedTurn;
    }

    // 检测当前亮着的灯光是否碰到玩家
    void CheckPlayerInBeam()
    {
        // 检查当前激活的灯光
        GameObject activeBeam = isRedTurn ? redBeam : yellowBeam;
        
        // activeSelf is false between flashes, so nothing is tested in the dark part of a beat;
        // e.g. at 80 BPM with 0.2 s duration, 0.55 s of every 0.75 s beat cannot kill.
        if (activeBeam != null && activeBeam.activeSelf)
        {
            // 检查这个灯光是否碰到玩家
            CheckBeamCollision(activeBeam, currentActiveColor);
        }
    }
    
    // 检查光束碰撞
    void CheckBeamCollision(GameObject beam, PlayerStateSystem.PlayerState requiredColor)
    {
        // 检查光束是否有碰撞器
        Collider2D beamCollider = beam.GetComponent<Collider2D>();
        // Returns quietly when the beam has no 2D collider, no object carries the Player tag, or
        // the player has no collider.
        if (beamCollider == null) return;
        
        // 查找玩家
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null) return;
        
        Collider2D playerCollider = player.GetComponent<Collider2D>();
        if (playerCollider == null) return;
        
        // 检查是否碰撞
        if (beamCollider.bounds.Intersects(playerCollider.bounds))
        {
            // 获取玩家状态
            PlayerStateSystem stateSystem = player.GetComponent<PlayerStateSystem>();
            if (stateSystem != null)
            {
                PlayerStateSystem.PlayerState playerState = stateSystem.CurrentState;
                // 安全检查：如果玩家状态错误，立即死亡
                bool isWrongColor = (requiredColor == PlayerStateSystem.PlayerState.Yellow && playerState != PlayerStateSystem.PlayerState.Yellow) ||
                                   (requiredColor == PlayerStateSystem.PlayerState.Red && playerState != PlayerStateSystem.PlayerState.Red);
                
                // Only red and yellow requirements are tested, which covers both beams here; a
                // matching state survives and any other state requests game over.
                if (isWrongColor)
                {
                    Debug.Log($"Player in {requiredColor} beam with wrong color! Player: {playerState}");
                    if (GameManager.Instance != null)
                    {
                        GameManager.Instance.GameOver();
                    }
                }
            }
        }
    }
}
