/*
 * Counts down a level timer in whole seconds and, when it runs out with the player alive, plays an
 * exit animation and loads the next scene by build index. Each frame it polls GameManager's
 * game-over flag to track death, and pauses the timer on the first frame of a game over.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using System.Collections; 

public class SceneLoader : MonoBehaviour
{
    public Animator transition;       // 动画组件
    public float transitionTime = 1f; // 动画等待时间
    
    [Header("关卡计时器")]
    public float levelDuration = 60f; // 关卡时间（秒）
    private bool isPlayerDead = false; // 玩家是否死亡
    private bool isTimerPaused = false; // 计时器是否暂停
    private float remainingTime; // 剩余时间
    private Coroutine timerCoroutine;

    void Start()
    {
        // 初始化剩余时间
        remainingTime = levelDuration;
        
        // 启动计时器
        timerCoroutine = StartCoroutine(LevelTimer());
    }

    void Update()
    {
        // 持续检测玩家死亡状态
        CheckPlayerDeath();
    }

    /// <summary>
    /// 检查玩家是否死亡（通过 GameManager.IsGameOver()）
    /// </summary>
    void CheckPlayerDeath()
    {
        if (GameManager.Instance != null && GameManager.Instance.IsGameOver())
        {
            if (!isPlayerDead)
            {
                isPlayerDead = true;
                PauseTimer();
            }
        }
        else
        {
            if (isPlayerDead)
            {
                // Clearing the death flag does not unpause; the timer stays stopped until
                // ResumeTimer is called.
                isPlayerDead = false;
            }
        }
    }

    IEnumerator LevelTimer()
    {
        // Ticks once per second, so a fractional duration rounds up: 2.5 goes 2.5, 1.5, 0.5, -0.5,
        // three waits. The pause check runs before each wait, so a pause during a wait still lets
        // that second count.
        while (remainingTime > 0)
        {
            // 如果玩家死亡或计时器被暂停，则不倒计时
            if (isPlayerDead || isTimerPaused)
            {
                yield return null;
                continue;
            }
            
            // 等待1秒
            yield return new WaitForSeconds(1f);
            
            // 减少剩余时间
            remainingTime -= 1f;
        }
        
        // 只有玩家存活时才进入下一关
        if (!isPlayerDead)
        {
            LoadNextLevel();
        }
    }

    /// <summary>
    /// 暂停计时器
    /// </summary>
    public void PauseTimer()
    {
        isTimerPaused = true;
        Debug.Log("Timer paused due to player death.");
    }

    /// <summary>
    /// 继续计时器
    /// </summary>
    public void ResumeTimer()
    {
        isTimerPaused = false;
        Debug.Log("Timer resumed.");
    }

    /// <summary>
    /// 加载下一关
    /// </summary>
    public void LoadNextLevel()
    {
        if (isPlayerDead)
        {
            Debug.Log("Cannot load next level: Player is dead!");
            return;
        }
        
        // Loads the scene after the active one in build order.
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
    }

    IEnumerator LoadLevel(int levelIndex)
    {
        // 如果玩家死亡，不能加载下一关
        if (isPlayerDead)
        {
            Debug.Log("Cannot load level: Player is dead!");
            yield break;
        }
        
        if (transition != null)
        {
            transition.SetTrigger("Start"); // 播放离场
        }
        
        // Death is checked only before the transition; once past that check, the scene loads after
        // transitionTime regardless.
        yield return new WaitForSeconds(transitionTime); // 等待动画

        SceneManager.LoadScene(levelIndex); // 跳转关卡
    }
}
