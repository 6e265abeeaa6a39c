using UnityEngine;

/// <summary>
/// Beside BattleManager on the battle controller. Fires one bullet from the car each time the
/// car's fire animation calls EmitingBullets.
/// </summary>
public class BulletManager : MonoBehaviour
{
    private BattleManager battleManager;

    private void Awake()
    {
        battleManager = GetComponent<BattleManager>();
    }

    public void EmitingBullets()
    {
        Vector3 carPos = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_PLAYER).transform.position;
        Transform bulletTrans = GamePoorManager._instance.GetBulletFromPoor();   //从池里取一颗子弹
        bulletTrans.position = carPos;
        Bullet bullet = bulletTrans.GetComponent<Bullet>();
        // The damage is the upgrade value rounded to a whole number, e.g. 1.4 gives 1, 1.6 gives 2.
        int damage = (int)System.Math.Round(GamePoorManager._instance.BulletDamage);
        bullet.SetBulletInfo(new BulletInfo(this, damage, carPos.x));
        BulletsPool.bulletsPoolInstance.aLiveBullets.Add(bullet);
    }

    /// <summary>
    /// True in the states where PlayerController lets the car move and shoot; in any other state
    /// (menu, pause, lose) the bullets go back to the pool.
    /// </summary>
    public bool PlayerIsVailed()
    {
        EGameState state = battleManager.GameState;
        return state == EGameState.GameBattle || state == EGameState.GameWin ||
            state == EGameState.GamePre || state == EGameState.GameGuideStart;
    }
}
