/*
 * Tracks the live stones and, on each OnUpdate, tests every live stone against every live bullet
 * in BulletsPool. A hit applies the bullet's damage at its position and hands the bullet to
 * GamePoorManager.SaveBullet; the stone's own OnUpdate runs afterward. Each stone removal drives
 * the combo. If it comes within comboTime seconds of the previous removal, GamePoorManager's combo
 * steps up one level, up to Combo_Six; otherwise the combo resets to Combo_One. OnUpdate must be
 * called every frame for the combo timer to advance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StoneManager : MonoBehaviour
{
    private List<Stone> aLiveStones;
    private List<Vector2> aLiveStoneVelocities;
    private float realiveTimer;
    private bool bePausdAllStones;
    private float comboTimer;
    private bool canCombo;
    /// <summary>
    /// Combo window in seconds, measured between stone removals.
    /// </summary>
    public float comboTime=1;
    public float realiveTime=3;

    public StoneManager()
    {
        aLiveStones = new List<Stone>();
        aLiveStoneVelocities = new List<Vector2>();

    }
    public void PushStoneToList(Stone beSaveStone)
    {
        aLiveStones.Add(beSaveStone);
    }
    public void ReMoveStoneFromList(Stone beRemoveStone)
    {
        // Every removal counts as a combo event, whatever the reason for it.
        aLiveStones.Remove(beRemoveStone);
        CheckCombo();
    }
    public void PauseAllStones()
    {
        for (int i = 0; i < aLiveStones.Count; i++)
        {
            aLiveStones[i].AliveStoneState(false);
            aLiveStones[i].isAlive = false;
        }
    }
    public void AliveAllStones()
    {
        for (int i = 0; i < aLiveStones.Count; i++)
        {
            aLiveStones[i].isAlive = true;
            aLiveStones[i].AliveStoneState(true);
        }
    }
    public void OnUpdate()
    {
        // If a list index goes out of range mid-pass, the whole pass ends for this frame: later
        // stones skip OnUpdate, but ComboCounter below still runs.
        try
        {
            for (int i = 0; i < aLiveStones.Count; i++)
            {
                for (int j = 0; j < BulletsPool.bulletsPoolInstance.aLiveBullets.Count; j++)
                {
                    if (IsCollistion(aLiveStones[i], BulletsPool.bulletsPoolInstance.aLiveBullets[j]))
                    {
                        aLiveStones[i].BulletDamage(BulletsPool.bulletsPoolInstance.aLiveBullets[j].transform.position, BulletsPool.bulletsPoolInstance.aLiveBullets[j].GetBulletDamage());
                        GamePoorManager._instance.SaveBullet(BulletsPool.bulletsPoolInstance.aLiveBullets[j]);
                    }
                }
                aLiveStones[i].OnUpdate();
            }
        }
        catch (ArgumentOutOfRangeException e)
        {
            Debug.Log("越界检测");
        }
        ComboCounter();
    }
    /// <summary>
    /// The bullet offset is clamped to a thin horizontal segment (x within ±(radius - 0.4), y
    /// within ±0.002), and a hit means the distance from that point is at most radius. For radius
    /// 1, an offset of (1.2, 0) gives 0.36 ≤ 1 and hits, while (1.5, 0.5) gives 0.81 + 0.248 &gt; 1
    /// and misses.
    /// </summary>
    public bool IsCollistion(Stone stone, Bullet bullet)
    {
        float inset = 0.4f;
        float radius = stone.CurrentStoneRadius;
        float offsetX = stone.transform.position.x - bullet.transform.position.x;
        float offsetY = stone.transform.position.y - bullet.transform.position.y;
        float cappedX = Math.Min(offsetX, radius - inset);
        float closestX = Math.Max(cappedX, -radius + inset);
        float cappedY = Math.Min(offsetY, 0.002f);
        float closestY = Math.Max(cappedY, -0.002f);
        if ((closestX - offsetX) * (closestX - offsetX) + (closestY - offsetY) * (closestY - offsetY) <= radius * radius)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// With comboTime 1, removals 0.4 s apart go One, Two, Three; a gap of 1 s or more resets to
    /// One. At Combo_Six the default case leaves the value unchanged.
    /// </summary>
    private void CheckCombo()
    {
        Debug.Log("Combo : 当前处于可以进行Combo计数");
        if (comboTimer < comboTime)
        {
            Debug.Log("Combo :  当前处于可以进行Combo计数时间里面");
            comboTimer = 0;
            switch (GamePoorManager._instance.EComboType)
            {
                case EComboType.Combo_One:
                    GamePoorManager._instance.EComboType = EComboType.ComBo_Two;
                    break;
                case EComboType.ComBo_Two:
                    GamePoorManager._instance.EComboType = EComboType.Combo_Three;
                    break;
                case EComboType.Combo_Three:
                    GamePoorManager._instance.EComboType = EComboType.Combo_Four;
                    break;
                case EComboType.Combo_Four:
                    GamePoorManager._instance.EComboType = EComboType.Combo_Five;
                    break;
                case EComboType.Combo_Five:
                    GamePoorManager._instance.EComboType = EComboType.Combo_Six;
                    break;
                default:
                    break;
            }
        }
        else
        {
            GamePoorManager._instance.EComboType = EComboType.Combo_One;
            comboTimer = 0;
        }

    }
    private void ComboCounter()
    {
        // The timer stops at comboTime rather than growing without bound, so any later removal
        // simply resets the combo.
        if (comboTimer >= comboTime)
        {
            return;
        }
        comboTimer += Time.deltaTime;
    }
    /// <summary>
    /// 属于新生成的石头统一开启
    /// </summary>
    public void SetAliveSoon()
    {
        AliveAllStones();
    }
    /// <summary>
    /// Only the references are dropped; the combo timer and the stone objects are left untouched.
    /// </summary>
    public void ClearAll()
    {
        aLiveStones.Clear();
    }

}
