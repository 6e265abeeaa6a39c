/*
 * Draws a shadow pinned to a fixed ground line under an object, keeps the object's x, and fades it
 * as the object rises. It also scales the shadow by stone size.
 */
using UnityEngine;

public class ShadonContro : MonoBehaviour {

    private SpriteRenderer spriteRenderer;

    public float posY = -4.7f;

    void Awake()
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// 刷新阴影透明度
    /// </summary>
    public void UpdateAlpha(float height)
    {
        Color color = spriteRenderer.color;
        // Opacity falls linearly with height: 0 gives 1, 3 gives 0.5, 6 gives 0.
        color.a = 1 - height / 6.0f;
        spriteRenderer.color = color;
    }

    public void UpdateShadowPos(Vector2 pos)
    {
        transform.position = new Vector2(pos.x, posY);
        // Height is the object's distance above the ground line posY.
        UpdateAlpha(pos.y - posY);
    }

    public void SetScale(EStoneSizeType eStoneType)
    {
        // A size not listed here leaves the scale as it was.
        switch (eStoneType)
        {
            case EStoneSizeType.E_Huge:
                transform.localScale = new Vector2(1.0f, 1.0f);
                break;
            case EStoneSizeType.E_Large:
                transform.localScale = new Vector2(0.7f, 0.7f);
                break;
            case EStoneSizeType.E_Center:
                transform.localScale = new Vector2(0.5f, 0.5f);
                break;
            case  EStoneSizeType.E_Small:
                transform.localScale = new Vector2(0.3f, 0.3f);
                break;
        }
    }
}
