/*
 * Flashes one of three colored beams per beat in the order given by an index sequence. A single
 * shared root whitens as a warning before every beat. Update accumulates time, whitens the root
 * when the beat is near, then on the beat starts a flash for the current sequence entry and moves
 * to the next. Each frame, any lit beam is tested against the tagged player's bounds. A player
 * whose state differs from that beam's color triggers game over.
 */
using System.Collections;
using UnityEngine;

public class BeatLight_Level2 : MonoBehaviour
{
    [Header("唯一的灯根")]
    public SpriteRenderer rootRenderer;

    [Header("灯光光束对象")]
    public GameObject redBeam;
    public GameObject blueBeam;
    public GameObject yellowBeam;

    [Header("时间设置")]
    public float bpm = 120f;           // 节拍速度 
    public float lightDuration = 0.2f; // 灯亮时长
    public float warningTime = 0.2f;   // 灯根变白的时间

    [Header("颜色顺序 (0=红, 1=蓝, 2=黄/绿)")]
    public int[] sequence = { 0, 1, 2 }; // 1->红-> 蓝->黄->1...

    [Header("检测设置")]
    [Tooltip("是否启用死亡检测")]
    public bool enableDeathCheck = true;

    // 内部变量
    private float timer;
    private float beatInterval;
    private int currentStep = 0;       // 当前播放到第几个颜色
    private bool warningTriggered;

    void Start()
    {
        // At the default 120 BPM one beat is 0.5 seconds, so with a 0.2-second warning the root
        // whitens 0.3 seconds in.
        beatInterval = 60f / bpm;
        ResetAll();
    }

    void Update()
    {
        timer += Time.deltaTime;

        // 1. 预警逻辑 (灯根变白)
        if (!warningTriggered && timer >= (beatInterval - warningTime))
        {
            // Every sequence entry lights a beam, so this warning is unconditional.
            if (rootRenderer) rootRenderer.color = Color.white;
            warningTriggered = true;
        }

        // 2. 执行灯光逻辑
        if (timer >= beatInterval)
        {
            // Keeping the remainder instead of resetting to zero stops the beats from drifting
            // with uneven frame times.
            timer -= beatInterval; // 扣除时间保证精准

            // 触发当前颜色的闪烁
            StartCoroutine(FlashRoutine(sequence[currentStep]));

            // 准备下一拍
            warningTriggered = false;
            // Wraps back to the first entry; the default sequence cycles red, blue, yellow.
            currentStep = (currentStep + 1) % sequence.Length; // 循环顺序
        }
        
        // 3. 持续检测玩家是否在光束中（如果启用）
        if (enableDeathCheck)
        {
            CheckPlayerInBeam();
        }
    }

    // 灯光闪烁协程
    IEnumerator FlashRoutine(int type)
    {
        GameObject activeBeam = (type == 0) ? redBeam : (type == 1 ? blueBeam:yellowBeam);
        if (activeBeam) activeBeam.SetActive(true);

        // 保持亮灯
        yield return new WaitForSeconds(lightDuration);
        if (activeBeam) activeBeam.SetActive(false);

        // 恢复灯根颜色
        if (rootRenderer)
        {
            // The root dims back to 30% alpha only after the beam goes off, ready for the next
            // warning.
            rootRenderer.color = new Color(1, 1, 1, 0.3f);
        }
    }
    
    // 检测当前亮着的光束是否碰到玩家
    void CheckPlayerInBeam()
    {
        // The three beams are checked independently, so if flashes overlap, each lit beam applies
        // its own color rule.
        if (redBeam != null && redBeam.activeSelf)
        {
            CheckBeamCollision(redBeam, PlayerStateSystem.PlayerState.Red);
        }
        if (blueBeam != null && blueBeam.activeSelf)
        {
            CheckBeamCollision(blueBeam, PlayerStateSystem.PlayerState.Blue);
        }
        if (yellowBeam != null && yellowBeam.activeSelf)
        {
            CheckBeamCollision(yellowBeam, PlayerStateSystem.PlayerState.Yellow);
        }
    }
    
    // 检查光束碰撞
    void CheckBeamCollision(GameObject beam, PlayerStateSystem.PlayerState requiredColor)
    {
        // 检查光束是否有碰撞器
        Collider2D beamCollider = beam.GetComponent<Collider2D>();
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
                bool isWrongColor = (requiredColor == PlayerStateSystem.PlayerState.Yellow && playerState != PlayerStateSystem.PlayerState.Yellow) ||//黄色光束不对时
                    (requiredColor == PlayerStateSystem.PlayerState.Red && playerState != PlayerStateSystem.PlayerState.Red)||//红色光束不对时
                    (requiredColor == PlayerStateSystem.PlayerState.Blue && playerState != PlayerStateSystem.PlayerState.Blue);//蓝色光束不对时
                
                // E.g. a Blue-state player inside the lit red beam fails, and game over is
                // requested on every frame that overlap lasts.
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

    void ResetAll()
    {
        if (redBeam) redBeam.SetActive(false);
        if (blueBeam) blueBeam.SetActive(false);
        if (yellowBeam) yellowBeam.SetActive(false);
        if (rootRenderer) rootRenderer.color = new Color(1, 1, 1, 0.3f);//这里可以直接调灯根颜色
    }
}
