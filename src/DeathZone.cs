/*
 * Marks an area that the player may occupy only while in one required color state, and tints its
 * sprite to match that state. Start makes sure there is a trigger BoxCollider2D and sizes a newly
 * added one to the sprite. On entry, the check waits one frame and then either reports a wrong
 * state through HandleDeathZoneEnter or registers the zone with the player's PlayerStateSystem.
 * While the player stays, the state is rechecked and the zone re-registered; on exit the record is
 * cleared.
 */
using UnityEngine;
using System.Collections;


public class DeathZone : MonoBehaviour
{
    [Header("死亡区域设置")]
    [SerializeField] private PlayerStateSystem.PlayerState requiredState;
    
    [Header("视觉效果")]
    [SerializeField] private Color zoneColor = Color.white;
    [SerializeField] private ParticleSystem enterParticles;
    
    public PlayerStateSystem.PlayerState RequiredState => requiredState;

    void Start()
    {

        // 确保有碰撞器
        BoxCollider2D zoneCollider = GetComponent<BoxCollider2D>();
        if (zoneCollider == null)
        {
            // A collider added at runtime takes the sprite's bounds as its size; without a sprite
            // it keeps the size AddComponent gave it.
            zoneCollider = gameObject.AddComponent<BoxCollider2D>();
            zoneCollider.isTrigger = true;
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null)
            {
                zoneCollider.size = renderer.sprite.bounds.size;
            }
        }
        else
        {
            // 确保碰撞器设置为触发器
            if (!zoneCollider.isTrigger)
            {
                zoneCollider.isTrigger = true;
            }
        }
        
        // 根据状态设置颜色
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            // Each listed state replaces the Inspector color with a half-transparent tint; any
            // other state keeps zoneColor as set.
            switch (requiredState)
            {
                case PlayerStateSystem.PlayerState.Red:
                    zoneColor = new Color(1f, 0.3f, 0.3f, 0.5f);
                    break;
                case PlayerStateSystem.PlayerState.Blue:
                    zoneColor = new Color(0.3f, 0.3f, 1f, 0.5f);
                    break;
                case PlayerStateSystem.PlayerState.Yellow:
                    zoneColor = new Color(1f, 1f, 0.3f, 0.5f);
                    break;
            }
            spriteRenderer.color = zoneColor;
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        // 检查碰撞对象是否为玩家
        if (other.CompareTag("Player"))
        {
            // 延迟一帧检查玩家状态，确保状态已同步
            StartCoroutine(CheckPlayerStateDelayed(other));
        }
    }
    
    /// <summary>
    /// Reading the state one frame later lets a color switch made in the entry frame count before
    /// the player is judged.
    /// </summary>
    System.Collections.IEnumerator CheckPlayerStateDelayed(Collider2D other)
    {
        // 等待一帧，确保玩家状态已完全同步
        yield return null;
        
        // 再次检查玩家是否存在
        if (other == null) yield break;
        
        // The null test above also catches a collider destroyed during the wait, since Unity
        // compares destroyed objects as null.
        PlayerStateSystem playerState = other.GetComponent<PlayerStateSystem>();
        if (playerState != null)
        {
            PlayerStateSystem.PlayerState currentState = playerState.CurrentState;
            
            Debug.Log($"[DeathZone] Player entered. Current: {currentState}, Required: {requiredState}, Match: {currentState == requiredState}");
            
            if (currentState != requiredState)
            {
                Debug.LogWarning($"[DeathZone] Player entered with wrong color! Current: {currentState}, Required: {requiredState}");
                // The required state is passed to the player's handler; in this branch the zone is
                // not registered.
                playerState.HandleDeathZoneEnter(requiredState);

                // 播放进入效果
                if (enterParticles != null)
                {
                    enterParticles.Play();
                }
            }
            else
            {
                Debug.Log($"[DeathZone] Player entered with correct color: {currentState}");
                // 状态正确，记录当前死亡区域（用于切换状态时的检查）
                playerState.SetCurrentDeathZone(this, true);

                // 播放进入效果
                if (enterParticles != null)
                {
                    enterParticles.Play();
                }
            }
        }
    }
    
    void OnTriggerStay2D(Collider2D other)
    {
        // 玩家持续停留在死亡区域内（每帧调用）
        if (other.CompareTag("Player"))
        {
            PlayerStateSystem playerState = other.GetComponent<PlayerStateSystem>();
            if (playerState != null)
            {
                // 持续检查玩家状态是否正确
                PlayerStateSystem.PlayerState currentState = playerState.CurrentState;
                if (currentState != requiredState)
                {
                    // 状态错误，立即死亡
                    Debug.Log($"Player in death zone with wrong color! Current: {currentState}, Required: {requiredState}");
                    // The wrong state can be reported on every stay callback while the overlap
                    // lasts, and the zone is registered afterwards in either case.
                    playerState.HandleDeathZoneEnter(requiredState);
                }
                // 确保记录当前死亡区域
                playerState.SetCurrentDeathZone(this, true);
            }
        }
    }
    
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerStateSystem playerState = other.GetComponent<PlayerStateSystem>();
            if (playerState != null)
            {
                // No zone is passed, so leaving any zone clears whatever zone the player has
                // recorded.
                playerState.ClearDeathZone();
            }
        }
    }
}
