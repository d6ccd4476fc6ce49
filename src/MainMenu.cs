/*
 * Runs the main menu. Start binds the start and quit buttons, taken from the Inspector or found by
 * GameObject name, plus an optional Animator from its children. Pressing start calls
 * LoadNextScene, which either loads at once or fires the Animator's Start trigger and waits
 * transitionTime seconds in a coroutine before loading. LoadScene picks the target by build index
 * or by name according to useSceneIndex, and it checks the target can be loaded, logging an error
 * instead. The two setters switch that mode together with the value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [Header("场景设置")]
    [SerializeField] private int nextSceneIndex = 1;      // 更改下一个场景的索引
    [Tooltip("如果勾选，将加载下一个场景索引；如果不勾选，使用指定的场景名称")]
    [SerializeField] private bool useSceneIndex = true;
    [SerializeField] private string nextSceneName = "GameScene1"; // 确保这已经设置好
    [SerializeField] private float transitionTime = 1f;

    [Header("UI按钮")]
    [SerializeField] private Button startButton;
    [SerializeField] private Button quitButton;

    [Header("过渡动画（可选）")]
    [SerializeField] private Animator transitionAnimator;

    void Start()
    {
        // 如果没有在Inspector中引用，尝试通过名称查找
        if (startButton == null)
        {
            startButton = GameObject.Find("StartButton")?.GetComponent<Button>();
        }
        if (quitButton == null)
        {
            quitButton = GameObject.Find("QuitButton")?.GetComponent<Button>();
        }

        // 设置按钮事件
        if (startButton != null)
        {
            startButton.onClick.AddListener(OnStartButtonClicked);
        }
        else
        {
            Debug.LogWarning("MainMenu: Start Button not found! Please assign it in the Inspector.");
        }

        if (quitButton != null)
        {
            quitButton.onClick.AddListener(OnQuitButtonClicked);
        }

        // 查找过渡动画
        if (transitionAnimator == null)
        {
            // Any Animator under the menu becomes the transition animator, and its presence alone
            // selects the delayed coroutine path in LoadNextScene.
            transitionAnimator = GetComponentInChildren<Animator>();
        }
    }

    // 开始游戏按钮回调
    private void OnStartButtonClicked()
    {
        Debug.Log("Start button clicked!");
        LoadNextScene();
    }

    // 退出游戏按钮回调
    private void OnQuitButtonClicked()
    {
        Debug.Log("Quit button clicked!");
        Application.Quit();
    }

    // 外部调用的场景切换方法
    public void LoadNextScene()
    {
        if (transitionAnimator != null)
        {
            // The coroutine runs on this MonoBehaviour, so disabling or destroying the menu object
            // during the wait stops it before the scene loads.
            StartCoroutine(LoadSceneWithTransition());
        }
        else
        {
            LoadScene();
        }
    }

    private System.Collections.IEnumerator LoadSceneWithTransition()
    {
        // 触发动画
        if (transitionAnimator != null)
        {
            // The Animator needs a trigger parameter named Start for this call to play anything.
            transitionAnimator.SetTrigger("Start");
        }

        // 等待动画时长
        yield return new WaitForSeconds(transitionTime);

        // 加载场景
        LoadScene();
    }

    private void LoadScene()
    {
        if (useSceneIndex)
        {
            // 按索引加载场景
            if (nextSceneIndex < SceneManager.sceneCountInBuildSettings)
            {
                // Example: with 3 scenes in Build Settings, index 2 loads here, while index 3 logs
                // the error below.
                SceneManager.LoadScene(nextSceneIndex);
            }
            else
            {
                Debug.LogError($"MainMenu: Scene index {nextSceneIndex} is out of range! Total scenes: {SceneManager.sceneCountInBuildSettings}");
            }
        }
        else
        {
            // 按名称加载场景
            if (Application.CanStreamedLevelBeLoaded(nextSceneName))
            {
                // CanStreamedLevelBeLoaded checks the name first, so an unknown name logs an error
                // here rather than being passed to LoadScene.
                SceneManager.LoadScene(nextSceneName);
            }
            else
            {
                Debug.LogError($"MainMenu: Scene '{nextSceneName}' not found in build settings!");
            }
        }
    }

    // 公开方法：设置下一个场景索引
    public void SetNextSceneIndex(int index)
    {
        nextSceneIndex = index;
        // Changing the index also switches LoadScene to index mode, so a name set earlier is
        // ignored from then on.
        useSceneIndex = true;
    }

    // 公开方法：设置下一个场景名称
    public void SetNextSceneName(string name)
    {
        nextSceneName = name;
        useSceneIndex = false;
    }
}
