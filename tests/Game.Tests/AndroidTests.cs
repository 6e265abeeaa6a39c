using UnityEngine;
using Xunit;

/// <summary>The game run as Android: its calls to the Android side, the ads that side has ready and its callbacks.</summary>
public class AndroidTests : GameTest
{
    const string Guide = "UI Root/Panel-Guide/Panel-Guide";

    static BattleManager Battle => Find<BattleManager>("BattleController");

    void StartAsAndroid(string ads)
    {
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
        Run("send GameController OnRewardWatchFinished 1,REWARD_REVIVAL");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.Equal(1, Battle.RevivalTime);
        NoErrors();
    }
}
