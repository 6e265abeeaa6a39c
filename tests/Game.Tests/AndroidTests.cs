/*
 * Runs the game as the Android platform with a host command that sets which ads the Android side
 * reports ready. The tests then play through level guides and check the calls logged on
 * AndroidJavaObject. They also send back to GameController the callbacks that side would make, and
 * check the battle state each one leaves. InterstitialAllowed seeds the play counter and ad timer
 * so that only the ready ads decide whether an interstitial shows.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The game run as Android: its calls to the Android side, the ads that side has ready and its callbacks.</summary>
public class AndroidTests : GameTest
{
    const string Guide = "UI Root/Panel-Guide/Panel-Guide";

    static BattleManager Battle => Find<BattleManager>("BattleController");
    static bool StonesIn => GameObject.FindGameObjectsWithTag("Stone").Length > 0;

    /// <summary>The interstitial is allowed: more plays than gap_counter, the last ad ten minutes ago.</summary>
    static void InterstitialAllowed()
    {
        Game.CurrentPlayCounter = 4;
        // Ticks count 100 ns steps, so dividing by 10,000,000 gives whole seconds; taking 600 off
        // stores a time ten minutes earlier, as a decimal string.
        PlayerPrefs.SetString("GapTimer", (DateTime.Now.Ticks / 10000000 - 600).ToString());
    }

    void StartAsAndroid(string ads)
    {
        // Set before the ads command and StartGame, so the platform is already Android when the
        // game starts.
        Application.platform = RuntimePlatform.Android;
        Run("ads " + ads);
        StartGame();
    }

    [Fact]
    public void WithAReviveAdReadyADeathOffersItAndItsRewardRevivesTheCar()
    {
        StartAsAndroid("ready");
        Run("seed 1", "press 375 300", "release", "click " + Guide + "One/Button-Guide", "frames 100", "trigger Stone Player", "frames 60");
        Assert.True(Commands.Find("UI Root/Panel-Die/Again-Reward").activeSelf);
        Assert.Equal(0.8f, Find<UISprite>("UI Root/Panel-Die/Again-Reward/Sprite-LockCountDown").fillAmount, 2);   // 1 s of 5

        Run("click UI Root/Panel-Die/Again-Reward/Button-Again");
        Assert.Contains("showRewardAd(REWARD_REVIVAL)", AndroidJavaObject.CallLog);
        // Stands in for the Android side reporting a finished reward ad, with its arguments given
        // as one comma-separated string.
        Run("send GameController OnRewardWatchFinished 1,REWARD_REVIVAL");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.Equal(1, Battle.RevivalTime);
        NoErrors();
    }

    [Fact]
    public void AfterTheFifthGuideAReadyAllowedInterstitialHoldsTheStonesUntilItCloses_ElseBattleGoesOn()
    {
        StartAsAndroid("ready");
        // Four raises take the level index from 1 to 5, so the press opens the fifth guide.
        for (int i = 1; i < 5; i++) Game.AddLvIndex();
        InterstitialAllowed();
        Run("press 375 300", "release", "click " + Guide + "Five/Button-Guide", "frames 60");
        Assert.Contains("showInstitialAd(INSTITIAL_WIN)", AndroidJavaObject.CallLog);
        Assert.Equal(EGameState.PlayInsti, Battle.GameState);
        Assert.False(StonesIn);
        Run("send GameController OnInstitialAdClosed INSTITIAL_WIN", "frames 60");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.True(StonesIn);

        // No interstitial loaded: the same guide leads straight to battle.
        Run("ads none", "scene main02");
        Commands.RunUntilMenu();
        // Set again after the reload so that, apart from no ad being ready, the second round
        // starts like the first.
        InterstitialAllowed();
        Run("press 375 300", "release", "click " + Guide + "Five/Button-Guide", "frames 60");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.True(StonesIn);
        Assert.Single(AndroidJavaObject.CallLog, "showInstitialAd(INSTITIAL_WIN)");   // only the first time's
        NoErrors();
    }
}
