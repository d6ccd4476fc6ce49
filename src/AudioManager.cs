/*
 * Plays the game's jump, landing and mask-switch sound effects through one persistent instance
 * reachable as AudioManager.Instance. Awake keeps the first instance across scene loads and
 * destroys any later duplicate before it initializes. Initialization fills in missing audio
 * sources as child objects and applies one combined volume to the sources that exist. The volume
 * setters reapply it. Each play method fires its clip as a one-shot, so repeated triggers overlap
 * instead of cutting each other off.
 */
using UnityEngine;

/// <summary>
/// 音效管理器 - 管理游戏中的所有音效播放
/// 使用单例模式，确保全局只有一个音效管理器实例
/// </summary>
public class AudioManager : MonoBehaviour
{
    // 单例模式
    public static AudioManager Instance { get; private set; }
    
    [Header("音效设置")]
    [SerializeField] private AudioClip jumpSound;
    [SerializeField] private AudioClip landSound;
    [SerializeField] private AudioClip switchMaskSound;
    
    [Header("音量设置")]
    [Range(0f, 1f)]
    [SerializeField] private float masterVolume = 1f;
    [Range(0f, 1f)]
    [SerializeField] private float sfxVolume = 1f;
    
    [Header("AudioSource设置")]
    [SerializeField] private AudioSource jumpAudioSource;
    [SerializeField] private AudioSource landAudioSource;
    [SerializeField] private AudioSource switchMaskAudioSource;
    
    [Header("选项")]
    [SerializeField] private bool createAudioSources = true;
    
    void Awake()
    {
        // 单例模式
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps a duplicate from creating sources on an object that is being
            // destroyed.
            return;
        }
        
        InitializeAudioSources();
    }
    
    /// <summary>
    /// 初始化AudioSource组件
    /// </summary>
    private void InitializeAudioSources()
    {
        if (createAudioSources)
        {
            if (jumpAudioSource == null && jumpSound != null)
            {
                jumpAudioSource = CreateAudioSource("JumpAudioSource");
            }
            
            if (landAudioSource == null && landSound != null)
            {
                landAudioSource = CreateAudioSource("LandAudioSource");
            }
            
            if (switchMaskAudioSource == null && switchMaskSound != null)
            {
                switchMaskAudioSource = CreateAudioSource("SwitchMaskAudioSource");
            }
        }
        
        UpdateVolumes();
    }
    
    /// <summary>
    /// 创建音效源
    /// </summary>
    private AudioSource CreateAudioSource(string name)
    {
        GameObject audioSourceObj = new GameObject(name);
        audioSourceObj.transform.SetParent(transform);
        
        AudioSource source = audioSourceObj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        // A spatial blend of zero makes the sound 2D, so its loudness does not depend on distance
        // to the listener.
        source.spatialBlend = 0f; // 2D音效
        
        return source;
    }
    
    /// <summary>
    /// 更新音量
    /// </summary>
    private void UpdateVolumes()
    {
        // Master and effect volumes multiply; e.g. 0.8 and 0.5 give every existing source 0.4.
        float finalVolume = masterVolume * sfxVolume;
        
        if (jumpAudioSource != null)
            jumpAudioSource.volume = finalVolume;
        
        if (landAudioSource != null)
            landAudioSource.volume = finalVolume;
        
        if (switchMaskAudioSource != null)
            switchMaskAudioSource.volume = finalVolume;
    }
    
    /// <summary>
    /// 播放起跳音效
    /// </summary>
    public void PlayJumpSound()
    {
        // Does nothing when either the clip or its source is missing, so callers need no checks of
        // their own.
        if (jumpSound != null && jumpAudioSource != null)
        {
            jumpAudioSource.PlayOneShot(jumpSound);
        }
    }
    
    /// <summary>
    /// 播放落地音效
    /// </summary>
    public void PlayLandSound()
    {
        if (landSound != null && landAudioSource != null)
        {
            landAudioSource.PlayOneShot(landSound);
        }
    }
    
    /// <summary>
    /// 播放切换面具音效
    /// </summary>
    public void PlaySwitchMaskSound()
    {
        if (switchMaskSound != null && switchMaskAudioSource != null)
        {
            switchMaskAudioSource.PlayOneShot(switchMaskSound);
        }
    }
    
    /// <summary>
    /// 设置主音量
    /// </summary>
    public void SetMasterVolume(float volume)
    {
        // Input is clamped before the sources are updated, e.g. 1.5 becomes 1 and -0.2 becomes 0.
        masterVolume = Mathf.Clamp01(volume);
        UpdateVolumes();
    }
    
    /// <summary>
    /// 设置音效音量
    /// </summary>
    public void SetSFXVolume(float volume)
    {
        sfxVolume = Mathf.Clamp01(volume);
        UpdateVolumes();
    }
    
    /// <summary>
    /// 获取当前主音量
    /// </summary>
    public float GetMasterVolume()
    {
        return masterVolume;
    }
    
    /// <summary>
    /// 获取当前音效音量
    /// </summary>
    public float GetSFXVolume()
    {
        return sfxVolume;
    }
}
