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
    /// The pooled bullets are the children of the "BulletPool" pool, which GamePoorManager holds.
    /// </summary>
    public void ChangeBulletSprite(Sprite sprite)
    {
        GamePoorManager._instance.ChangeBulletSprite(sprite);
    }
}
