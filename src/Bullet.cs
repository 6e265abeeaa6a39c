/*
 * Flies a pooled bullet upward while easing its x toward the target in its BulletInfo. It hands
 * itself back to GamePoorManager's pool at y 9, or when its bullet manager reports the player
 * invalid.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private BulletInfo bulletInfo;

    /// <summary>
    /// Must run before the first Update, since every other member reads bulletInfo.
    /// </summary>
    public void SetBulletInfo(BulletInfo bi)
    {
        this.bulletInfo = bi;
    }

    public bool GetBulletAliveState()
    {
        return bulletInfo.isAlive;
    }

    public void SetBulletAliveState(bool isAlive)
    {
        bulletInfo.isAlive = isAlive;
    }

    public int GetBulletDamage()
    {
        return bulletInfo.damage;
    }

    public void BulletMove()
    {
        Vector2 trans = transform.position;
        if (trans.y >= 9)
        {
            GamePoorManager._instance.SaveBullet(this);
        }

        // Each frame closes 15×deltaTime of the x gap, so at 60 fps it covers a quarter of the
        // remaining distance.
        trans.x = Mathf.Lerp(trans.x, bulletInfo.targetPosX, Time.deltaTime * 15);           
        transform.position = trans;
        transform.Translate(Vector3.up * bulletInfo.moveSpeed * Time.deltaTime);
     }

    private void Update()
    {
        // Speed grows by 0.2 per frame, not per second, so the acceleration depends on the frame
        // rate.
        bulletInfo.moveSpeed += 0.2f;
        if (bulletInfo.mBulletManager.PlayerIsVailed())
        {
            BulletMove();
        }
        else
        {
            //回池
            GamePoorManager._instance.SaveBullet(this);
        }
    }
    
}
