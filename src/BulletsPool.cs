using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the "BulletPool" pool object. Keeps the bullets in flight, which StoneManager tests
/// against the stones, and reskins the pooled bullets.
/// </summary>
public class BulletsPool : MonoBehaviour
{
    public static BulletsPool bulletsPoolInstance;

    public List<Bullet> aLiveBullets = new List<Bullet>();     //飞行中的子弹

    private void Awake()
    {
        bulletsPoolInstance = this;
    }

    /// <summary>
    /// Pooled bullets are children of the pool object, so every one of them, active or not, gets
    /// the sprite. Unlike GamePoorManager.ChangeBulletSprite this does not need InitPool first.
    /// </summary>
    public void ChangeBulletSprite(Sprite sprite)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer spriteRenderer = transform.GetChild(i).GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = sprite;
            }
        }
    }
}
