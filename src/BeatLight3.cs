/*
 * Drives two light roots and three beams on a beat from per-step boolean patterns. It ends the
 * game when the player overlaps a lit beam while in the wrong color state. Update accumulates
 * time, whitens the roots that are due to fire shortly before each beat, then on the beat flashes
 * the beams for the current step and advances the step. A step lit on both sides also flashes the
 * green beam, and while it is flagged only that beam is judged. Collision testing runs every frame
 * against the tagged player's collider bounds and its PlayerStateSystem state.
 */
using System.Collections;
using UnityEngine;

public class BeatLight3 : MonoBehaviour
{
    [Header("灯根渲染器")]
    public SpriteRenderer rootLeft;   
    public SpriteRenderer rootRight;  

    [Header("灯光光束对象")]
    public GameObject beamRed;        
    public GameObject beamBlue;       
    public GameObject beamGreen;      

    [Header("时间设置")]
    public float bpm = 80f;
    public float lightDuration = 0.2f; // 灯光亮起时间

    [Header("灯光模式")]
    public bool[] leftPattern ;
    public bool[] rightPattern ;

    public float warningTime = 0.2f;     //预警时间
    [Header("检测设置")]
    [Tooltip("是否启用死亡检测")]
    public bool enableDeathCheck = true;

    // 内部变量
    private float timer;
    private float beatInterval;
    private int currentStep = 0;
    private bool warningTriggered;
    private PlayerStateSystem.PlayerState currentLeftColor;
    private PlayerStateSystem.PlayerState currentRightColor = PlayerStateSystem.PlayerState.Blue; // 默认蓝色
    private bool isGreenActive = false;

    void Start()
    {
        // One beat in seconds; e.g. 80 BPM gives 0.75 seconds, so with the default warning time
        // the roots whiten 0.55 seconds into each beat.
        beatInterval = 60f / bpm;
        AllOff();
    }

    void Update()
    {
        timer += Time.deltaTime;

        // 1. 预警逻辑：当前小节 有需要亮的灯就变白
        if(!warningTriggered && timer >= beatInterval - warningTime)
        {
            // 只有当前拍有光时才预警
            if (currentStep < leftPattern.Length && leftPattern[currentStep])
                if (rootLeft) rootLeft.color = Color.white;

            if (currentStep < rightPattern.Length && rightPattern[currentStep])
                if (rootRight) rootRight.color = Color.white;

            // The flag limits whitening to once per beat; it is cleared only when the beat fires.
            warningTriggered = true;
        }

        // 2. 节拍触发
        if (timer >= beatInterval)
        {
            // Subtracting rather than zeroing keeps the leftover time, so uneven frame lengths do
            // not make the beats drift.
            timer -= beatInterval;
            ExecuteBeat();

            // 重置预警状态
            warningTriggered = false;
            // The step wraps after the longer pattern; e.g. lengths 4 and 6 give steps 0 through
            // 5.
            currentStep = (currentStep + 1) % Mathf.Max(leftPattern.Length, rightPattern.Length); // 循环
        }
        
        // 3. 持续检测玩家是否在光束中（如果启用）
        if (enableDeathCheck)
        {
            CheckPlayerInBeams();
        }
    }

    void ExecuteBeat()
    {
        // A step past the end of a shorter pattern counts as off for that side, so patterns of
        // different lengths share one cycle.
        bool showLeft = currentStep < leftPattern.Length && leftPattern[currentStep];
        bool showRight = currentStep < rightPattern.Length && rightPattern[currentStep];
        isGreenActive = false;
        
        // 默认值
        currentLeftColor = PlayerStateSystem.PlayerState.Red;
        currentRightColor = PlayerStateSystem.PlayerState.Blue;

        // 如果左有 -> 左亮(红)
        if (showLeft)
        {
            currentLeftColor = PlayerStateSystem.PlayerState.Red;
            StartCoroutine(Flash(beamRed, rootLeft));
        }

        // 如果右有 -> 右亮(蓝)
        if (showRight)
        {
            currentRightColor = PlayerStateSystem.PlayerState.Blue;
            StartCoroutine(Flash(beamBlue, rootRight));
        }

        // 如果 双都有 -> 绿亮
        if (showLeft && showRight)
        {
            // Red and blue still flash on this step, but this flag stops them from being judged,
            // so only a Yellow-state player survives while the green beam is lit.
            isGreenActive = true;
            currentLeftColor = PlayerStateSystem.PlayerState.Yellow;
            currentRightColor = PlayerStateSystem.PlayerState.Yellow;
            StartCoroutine(Flash(beamGreen, null));
        }
    }
    
    // 灯光闪烁
    IEnumerator Flash(GameObject beam, SpriteRenderer root)
    {
        if (beam) beam.SetActive(true);

        yield return new WaitForSeconds(lightDuration);

        if (beam) beam.SetActive(false);
        // Returns the root to the dim 30% alpha used by AllOff once the flash ends; the green
        // flash passes no root and leaves both roots to their own flashes.
        if (root) root.color = new Color(1, 1, 1, 0.3f);
    }
    
    // 检测当前亮着的光束是否碰到玩家
    void CheckPlayerInBeams()
    {
        // 只检查当前激活的光束
        if (beamRed != null && beamRed.activeSelf && !isGreenActive)
        {
            CheckBeamCollision(beamRed, PlayerStateSystem.PlayerState.Red);
        }
        if (beamBlue != null && beamBlue.activeSelf && !isGreenActive)
        {
            CheckBeamCollision(beamBlue, PlayerStateSystem.PlayerState.Blue);
        }
        if (beamGreen != null && beamGreen.activeSelf)
        {
            CheckBeamCollision(beamGreen, PlayerStateSystem.PlayerState.Yellow);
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
                
                // Each beam demands its own state; e.g. a Red-state player inside the green beam
                // fails the yellow test.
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

    void AllOff()
    {
        if (beamRed) beamRed.SetActive(false);
        if (beamBlue) beamBlue.SetActive(false);
        if (beamGreen) beamGreen.SetActive(false);
        if (rootLeft) rootLeft.color = new Color(1, 1, 1, 0.3f);
        if (rootRight) rootRight.color = new Color(1, 1, 1, 0.3f);
    }
}
