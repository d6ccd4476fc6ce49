/*
 * Swaps this object's sprite on Q, W or E, with each key gated by its own per-level flag.
 */
using UnityEngine;

public class PlayerSpriteSwitch : MonoBehaviour
{
    public Sprite spriteQ;
    public Sprite spriteW;
    public Sprite spriteE;

    private SpriteRenderer spriteRenderer;
    public enum PlayerColorState
    {
        Red,
        Blue,
        Yellow
    }
    void Start()
    {
        // Cached once and used by Update every frame, so a SpriteRenderer must be attached.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // At most one swap happens per frame: if Q and W go down together, Q wins when its flag
        // allows.
        if (canSwitchToBlue && Input.GetKeyDown(KeyCode.Q))
        {
            spriteRenderer.sprite = spriteQ;
        }
        else if (canSwitchToRed && Input.GetKeyDown(KeyCode.W))
        {
            spriteRenderer.sprite = spriteW;
        }
        else if (canSwitchToYellow && Input.GetKeyDown(KeyCode.E))
        {
            spriteRenderer.sprite = spriteE;
        }
    }
     [Header("本关可切换的面具（关卡递进用）")]
     [Tooltip("勾选后本关可用 Q 键切换蓝面具")]
     public bool canSwitchToBlue = true;
     [Tooltip("勾选后本关可用 W 键切换红面具")]
     public bool canSwitchToRed = true;
     [Tooltip("勾选后本关可用 E 键切换黄面具")]
     public bool canSwitchToYellow = true;
}
