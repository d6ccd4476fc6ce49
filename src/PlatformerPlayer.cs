/*
 * Handles the player's jumping. Update checks floor contact, reads the Jump button and applies any
 * pending jump by setting vertical velocity. FixedUpdate rescales gravity for faster falls and
 * short hops. Landing resets the jump count and refills a short coyote window that drains while
 * airborne, and air jumps are allowed up to maxJumpCount.
 */
using UnityEngine;

public class PlatformerPlayer : MonoBehaviour
{
    [Header("组件引用")]
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private BoxCollider2D myFeet;

    [Header("跳跃设置")]
    [SerializeField] private float jumpForce = 10f;
    [SerializeField] private float doubleJumpForce = 8f;
    [SerializeField] private int maxJumpCount = 2; // 最大跳跃次数，按需求设置为2（支持二段跳）

    [Header("跳跃物理优化")]
    [SerializeField] private float fallMultiplier = 2.5f; // 下落时的重力倍数，让跳跃更有手感
    [SerializeField] private float lowJumpMultiplier = 2f; // 松开跳跃键时的上升重力倍数
    private float coyoteTime = 0.1f; // 边缘跳跃时间容差

    private bool isGrounded;
    private bool isJumping;
    private int currentJumpCount = 0; // 当前已跳跃次数
    private float defaultGravityScale;
    private float coyoteTimeCounter;

    // 公共属性，供动画系统等其他系统访问
    public bool IsGrounded => isGrounded;
    public bool IsJumping => isJumping;

    // 检查玩家是否已死亡（GameOver状态）
    public bool IsPlayerDead()
    {
        return GameManager.Instance != null && GameManager.Instance.IsGameOver();
    }

    void Start()
    {
        // 如果没有手动拖入，启动时自动获取同物体组件
        if (rb == null) rb = GetComponent<Rigidbody2D>();
        if (myFeet == null) myFeet = GetComponent<BoxCollider2D>();
        // Captured once, so BetterJumpPhysics always scales from this base instead of compounding
        // its own changes.
        defaultGravityScale = rb.gravityScale;

        // 锁定Z轴旋转，防止玩家平台跳跃时发生角色翻转
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    void Update()
    {
        CheckGround();
        GetInput();
        // Ground is refreshed before input, so a press on the landing frame sees the reset count,
        // and the jump is applied in the same frame it is read.
        HandleJump();
    }

    void FixedUpdate()
    {
        BetterJumpPhysics();
    }

    // 获取输入 - 支持二段跳
    void GetInput()
    {
        if (Input.GetButtonDown("Jump"))
        {
            // 第一次跳跃（地面上或边缘跳跃）
            if (isGrounded || coyoteTimeCounter > 0)
            {
                isJumping = true;
                // A count of 1 makes HandleJump use jumpForce. Zeroing the coyote counter stops a
                // second press from reusing the window.
                currentJumpCount = 1;
                coyoteTimeCounter = 0;
            }
            // 空中跳跃（二段跳）
            else if (!isGrounded && currentJumpCount > 0 && currentJumpCount < maxJumpCount)
            {
                // Air jumps need a count above 0, so walking off a ledge and missing the coyote
                // window allows no jump at all. With maxJumpCount 2, one extra jump follows a
                // ground jump.
                isJumping = true;
                currentJumpCount++;
            }
        }
    }

    // 检测是否在地面（接触到"floor"图层）
    void CheckGround()
    {
        bool previouslyGrounded = isGrounded;
        isGrounded = myFeet.IsTouchingLayers(LayerMask.GetMask("floor"));

        // 如果在地面且垂直速度接近0，重置跳跃次数
        if (isGrounded && rb.velocity.y <= 0.1f)
        {
            // 检测到刚落地，播放落地音效
            if (!previouslyGrounded && AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayLandSound();
            }

            // The velocity check keeps the count from resetting on the frames just after takeoff
            // while the feet still touch the floor. For example, an upward speed of 10 skips this
            // block.
            currentJumpCount = 0;
            coyoteTimeCounter = coyoteTime;
        }
        else if (!isGrounded)
        {
            coyoteTimeCounter -= Time.deltaTime;
        }
    }

    // 处理跳跃 - 支持二段跳
    void HandleJump()
    {
        if (isJumping)
        {
            // 第一次跳跃使用jumpForce，后续跳跃使用doubleJumpForce
            float currentJumpForce = (currentJumpCount == 1) ? jumpForce : doubleJumpForce;
            // Only vertical velocity is replaced, so jump height does not depend on how fast the
            // player was falling.
            rb.velocity = new Vector2(rb.velocity.x, currentJumpForce);

            // 播放跳跃音效
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayJumpSound();
            }

            Debug.Log($"Jump executed! Count: {currentJumpCount}, Power: {currentJumpForce}, Grounded: {isGrounded}");
            isJumping = false;
        }
    }

    // 跳跃物理优化
    void BetterJumpPhysics()
    {
        if (rb.velocity.y < 0)
        {
            // 下落时重力更大
            rb.gravityScale = defaultGravityScale * fallMultiplier;
        }
        else if (rb.velocity.y > 0 && !Input.GetButton("Jump"))
        {
            // 短跳（轻按空格）
            rb.gravityScale = defaultGravityScale * lowJumpMultiplier;
        }
        else
        {
            rb.gravityScale = defaultGravityScale;
        }
    }

    // 调试用（可选）：在Scene视图显示脚部检测区域
    void OnDrawGizmosSelected()
    {
        if (myFeet != null)
        {
            Gizmos.color = isGrounded ? Color.green : Color.red;
            Gizmos.DrawWireCube(myFeet.bounds.center, myFeet.bounds.size);
        }
    }
}
