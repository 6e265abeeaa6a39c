/*
 * Controls the level-win panel. ShowPanel plays the firework, writes the score, slides the panel
 * in and increments the total level count. It also logs the win, preloads the revival rewarded ad
 * and the win interstitial, and resets the experience bar's elements. It then shows either the
 * boss or the normal level label, and logs the revival count for boss levels. UpdatePanel fills
 * the experience bar and the localized level number separately. HidenPanel plays the slide in
 * reverse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WinPanelController : MonoBehaviour
{
    public ParticleController fireworkPaticle; //胜利特效
    private UILabel lvInfoLabel; //level信息
    private UILabel bossLvInfoLabel;
    private UILabel scoreLabel; //获得的分数
    private TweenPosition moveTween;//动画组件

    private I2.Loc.LocalizationParamsManager localizationParamsManager;
    private  SliderExpContro expContro;

    void Awake()
    {
        bossLvInfoLabel = transform.Find("Win/Label-BossLevelInfo").GetComponent<UILabel>();
        lvInfoLabel = transform.Find("Win/Label-LevelInfo").GetComponent<UILabel>();
        scoreLabel = transform.Find("Win/Label-Score").GetComponent<UILabel>();
        expContro = transform.Find("Win/Progress-Exp").GetComponent<SliderExpContro>();
        localizationParamsManager = lvInfoLabel.GetComponent<I2.Loc.LocalizationParamsManager>();
        moveTween = GetComponent<TweenPosition>();
    }
    public void HidenPanel()
    {
        moveTween.PlayReverse();
    }

    public void ShowPanel(int score,int revivalTime)
    {
        fireworkPaticle.ShowEffect();//打开效果
        scoreLabel.text = score.ToString();
        moveTween.enabled = true;
        moveTween.PlayForward();

        // Increments on every ShowPanel call, so showing the panel twice counts two levels.
        GamePoorManager._instance.AddTotalLevel();

        NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_GAME_WIN, "Win");
        // Loads are requested here so the ads can be ready for the next screens.
        NativePlantformCallHelper._instance.CallLoadRewardAd(NativePlantformCallHelper.REWARD_REVIVAL);

        NativePlantformCallHelper._instance.CallLoadInstatialAd(NativePlantformCallHelper.INSTITIAL_WIN);

        expContro.HidenAllElemes();

        // Boss wins show the boss label instead of the level label and report how many revivals
        // were used.
        if(GamePoorManager._instance.CurrentLevelType == ELevelType.Boss)
        {
            bossLvInfoLabel.gameObject.SetActive(true);
            lvInfoLabel.gameObject.SetActive(false);
            lvInfoLabel.gameObject.SetActive(false);

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("revivalTime",revivalTime.ToString());
            NativePlantformCallHelper._instance.LogEvent(NativePlantformCallHelper.EVENT_BOSS_REVIVAL, dic);
        }
        else
        {
            lvInfoLabel.gameObject.SetActive(true);
            bossLvInfoLabel.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Independent of ShowPanel; the caller supplies the level shown both in the experience bar and
    /// in the "level" parameter.
    /// </summary>
    public void UpdatePanel(int currentLevel)
    {
        expContro.SetLevelCellData(currentLevel);
        localizationParamsManager.SetParameterValue("level", currentLevel.ToString(), true);
    }
}
