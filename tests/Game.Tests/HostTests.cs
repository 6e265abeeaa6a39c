/*
 * Plays the host's scenes as a player would and checks what each step saves. Data a launch would
 * read is written to PlayerPrefs before StartGame, or inside Relaunch, which quits, resets the
 * engine, runs the setup and starts again. Offline tests write QuitTime in seconds, using AwayFor
 * to set it back from now and Aged to shift an existing stamp. The rewards they check come to two
 * coins a minute times the factor: nothing below twenty minutes and at most 240 × factor.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The host's scenes played as the player does: splash, title, the menu's panels, offline earnings, restart.</summary>
public class HostTests : GameTest
{
    /// <summary>
    /// These prefixes end in a slash so child names are appended directly.
    /// </summary>
    const string Upper = "UI Root/Panel-MainUpper/";
    const string Shop = "UI Root/Panel-CarPool/";
    const string Themes = "UI Root/Panel-BackThems/";
    const string OffLine = "UI Root/Panel-OffLineCoin/Sprite-OffLineCoinBg/";

    static bool Active(string path) => Commands.Find(path).activeInHierarchy;
    static string Label(string path) => Find<UILabel>(path).text;
    /// <summary>
    /// A tick is 100 ns, so dividing by 10,000,000 gives whole seconds, the unit QuitTime is stored
    /// in.
    /// </summary>
    static long Now => DateTime.Now.Ticks / 10000000;

    /// <summary>What an earlier session would have saved, written before the game starts.</summary>
    static void AwayFor(int minutes) => PlayerPrefs.SetString("QuitTime", (Now - minutes * 60).ToString());

    /// <summary>Quits, then starts again after a change the new process would see (platform, saved data).</summary>
    void Relaunch(Action before)
    {
        // The quit comes first, so anything it saves is written before the setup runs. The setup
        // then changes the data or platform the new start will see.
        Run("quit");
        EngineLoop.Reset();
        before();
        StartGame();
    }

    // ---------------------------------------------------------------- the jobs

    [Fact]
    public void SplashLoadsTheBattleSceneAndItsMenuComesIn()
    {
        SceneManager.LoadScene(0);
        Run("frames 60");
        Assert.Equal("splash", SceneManager.ActiveSceneName);   // the switch waits one second

        // Two frames later the scene has switched.
        Run("frames 2");
        Assert.Equal("main02", SceneManager.ActiveSceneName);
        Commands.RunUntilMenu();
        // A zero local position means the upper menu panel has slid fully in.
        Assert.Equal(Vector3.zero, Commands.Find("UI Root/Panel-MainUpper").transform.localPosition);
        // A new save starts with 10 coins.
        Assert.Equal("10", Label("UI Root/Panel-Coin/Sprite-Coin/Label-Coin"));
        Assert.True(Active("UI Root/Panel-MainRun/Label-TapToPlay"));
        Assert.False(Active(Upper + "Button-NoVabreting"));   // settings items start folded
        NoErrors();
    }

    [Fact]
    public void TitleCarDriftsWithTurningWheelsAndATapStartsANewLevel()
    {
        // The Android platform makes the analytics call show up in CallLog.
        Application.platform = RuntimePlatform.Android;
        Run("seed 1", "scene start", "frames 1");
        GameObject car = GameObject.FindGameObjectWithTag("PlayerNormal");
        Assert.Equal("NormalCar-00(Clone)", car.name);
        Transform wheel = car.transform.Find("SkeletonUtility-Root/root/W2/Left-Wheel");
        // The wheel starts unrotated.
        Assert.Equal(0f, wheel.localRotation.eulerAngles.z);

        Run("frames 30");
        float moved = car.transform.position.x;
        Assert.True(Math.Abs(moved) > 0.05f, "the car drifts, moved " + moved);
        // The drift moves the car along x only, and its height stays fixed.
        Assert.Equal(-3.95f, car.transform.position.y, 3);
        // Rolling without slipping: 180·d/(π·r) degrees for radius 0.885, clockwise (about back) when driving right.
        double turn = 180 * moved / (Math.PI * 0.885);
        // For example, moved = 0.1 gives turn ≈ 18 / 2.780 ≈ 6.47°, so the expected angle is about
        // 353.5°.
        Assert.Equal((360 - turn) % 360, wheel.localRotation.eulerAngles.z, 1);

        // Pressing StartInput logs a new_level event marked startnew. The scene switches one frame
        // later.
        Run("mousedown StartInput");
        Assert.Contains(AndroidJavaObject.CallLog, c => c.StartsWith("LogEvent(new_level,") && c.Contains("\"new_level\":\"startnew\""));
        Run("frames 1");
        Assert.Equal("main02", SceneManager.ActiveSceneName);
        NoErrors();
    }

    [Fact]
    public void SettingsToggleVibrationAndSoundAndSaveThem()
    {
        StartGame();
        // The second AudioSource on GameController carries the music.
        AudioSource music = Commands.Find("GameController").GetComponents<AudioSource>()[1];
        Assert.True(music.isPlaying);
        Run("click " + Upper + "Button-Setting");
        Assert.True(Active(Upper + "Button-NoVabreting"));
        Assert.True(Active(Upper + "Button-SoundOff"));

        Run("click " + Upper + "Button-NoVabreting", "click " + Upper + "Button-SoundOff");
        Assert.Equal(0, PlayerPrefs.GetInt("VebratingState", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("soundOn", -1));
        // The sprites differ in meaning: wave_b marks vibration off, while voice_b marks sound on.
        Assert.Equal("MAIN_ui_wave_b", Find<UIButton>(Upper + "Button-NoVabreting").normalSprite);
        Assert.Equal("MAIN_ui_voice", Find<UIButton>(Upper + "Button-SoundOff").normalSprite);
        Assert.False(music.isPlaying);

        // After the relaunch, the saved off states are loaded and the music stays silent.
        Relaunch(() => Application.platform = RuntimePlatform.Android);
        Assert.Equal(0, Game.UseVebrating);
        Assert.Equal(0, Game.SoundOn);
        Assert.Equal("MAIN_ui_wave_b", Find<UIButton>(Upper + "Button-NoVabreting").normalSprite);
        Assert.Equal("MAIN_ui_voice", Find<UIButton>(Upper + "Button-SoundOff").normalSprite);
        Assert.False(Commands.Find("GameController").GetComponents<AudioSource>()[1].isPlaying);

        Run("click " + Upper + "Button-Setting", "click " + Upper + "Button-NoVabreting", "click " + Upper + "Button-SoundOff");
        Assert.Equal(1, PlayerPrefs.GetInt("VebratingState", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("soundOn", -1));
        Assert.Equal("MAIN_ui_wave", Find<UIButton>(Upper + "Button-NoVabreting").normalSprite);
        Assert.Equal("MAIN_ui_voice_b", Find<UIButton>(Upper + "Button-SoundOff").normalSprite);
        // Turning vibration back on makes a vibrate call with USE_VIBRATE.
        Assert.Contains("Vibrating(" + GamePoorManager.USE_VIBRATE + ")", AndroidJavaObject.CallLog);
        Assert.True(Commands.Find("GameController").GetComponents<AudioSource>()[1].isPlaying);
        NoErrors();
    }

    [Fact]
    public void LanguagePickerAppliesAndSavesALanguage()
    {
        StartGame();
        Assert.False(Active("UI Root/Panel-LanguageSetting"));
        Run("click " + Upper + "Button-Setting", "click " + Upper + "Button-Language");
        Assert.True(Active("UI Root/Panel-LanguageSetting"));

        // The DT button picks German. The choice is applied, saved and kept on the manager.
        Run("click UI Root/Panel-LanguageSetting/Dialog-LanguageSetting/Grid/Button-DT");
        Assert.Equal("German", LocalizationManager.CurrentLanguage);
        Assert.Equal("German", PlayerPrefs.GetString("Language", ""));
        Assert.Equal("German", Game.LanguageSetting);

        Run("click UI Root/Panel-LanguageSetting/Dialog-LanguageSetting/Button-Close");
        Assert.False(Active("UI Root/Panel-LanguageSetting"));
        NoErrors();
    }

    [Fact]
    public void CarShopBuysACarWithCoinsAndSelectsAnOwnedOne()
    {
        StartGame();
        // 10 starting coins plus 290 gives 300.
        Game.AddCoin(290);   // 300 coins
        Run("click " + Upper + "Button-Car");
        Assert.True(Active("UI Root/Panel-CarPool"));
        Assert.Equal("1/13", Label(Shop + "Container-Upper/Sprite/Label-CarNumber"));

        // Scrolling by -300 moves one car along, to a car that costs 100.
        Run("scroll " + Shop + "Sprite-CarBg/Scroll View -300");
        Assert.Equal("100", Label(Shop + "Button-Buy/Label"));
        Assert.False(Active(Shop + "Button-Ok"));
        Run("click " + Shop + "Button-Buy");
        Assert.Equal(200, Game.PlayerCoinNumber);
        Assert.Equal("200", Label("UI Root/Panel-Coin/Sprite-Coin/Label-Coin"));
        // Buying doubles the saved price for the next car: 100 → 200.
        Assert.Equal(200, PlayerPrefs.GetInt("CarCost", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1", 0));
        Assert.Equal("2/13", Label(Shop + "Container-Upper/Sprite/Label-CarNumber"));
        Assert.Equal("set_nor", Find<Spine.Unity.SkeletonAnimation>(Shop + "Sprite-CarBg/Scroll View/Car01").AnimationName);
        Assert.False(Active(Shop + "Button-Buy"));

        Run("scroll " + Shop + "Sprite-CarBg/Scroll View -300");
        Assert.Equal("200", Label(Shop + "Button-Buy/Label"));   // the next car costs double
        // Scrolling back to the car just bought and pressing Ok selects it. The menu's car then
        // becomes Car-01.
        Run("scroll " + Shop + "Sprite-CarBg/Scroll View 300", "click " + Shop + "Button-Ok", "frames 1");
        Assert.False(Active("UI Root/Panel-CarPool"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarIndex", 0));
        GameObject[] cars = GameObject.FindGameObjectsWithTag("Player");
        Assert.Equal("Car-01(Clone)", Assert.Single(cars).name);
        NoErrors();
    }

    [Fact]
    public void ThemePickerAppliesAnUnlockedTheme()
    {
        // With theme 1 unlocked, the counter shows 2 of 11 themes owned.
        PlayerPrefs.SetInt("Them1", 1);   // unlocked by an earlier session's fifth level
        StartGame();
        Run("click " + Upper + "Button-BackThems");
        Assert.Equal("2/11", Label(Themes + "Container-Upper/Sprite/Label-Number"));
        Assert.False(Active(Themes + "Sprite-ThemsBg/Scroll View/Them01/Sprite-Clock"));
        Assert.True(Active(Themes + "Sprite-ThemsBg/Scroll View/Them02/Sprite-Clock"));

        // Scrolling by -400 moves one theme along, to the unlocked theme 1.
        Run("scroll " + Themes + "Sprite-ThemsBg/Scroll View -400");
        Assert.True(Active(Themes + "Button-Ok"));
        Run("click " + Themes + "Button-Ok");
        Assert.False(Active("UI Root/Panel-BackThems"));
        Assert.Equal(1, PlayerPrefs.GetInt("BackThemsIndex", 0));
        Assert.Equal("st_bg_01", Find<SpriteRenderer>("SkinManager/Back").sprite.name);
        Assert.Equal("st_floor_01", Find<SpriteRenderer>("SkinManager/Floor").sprite.name);
        NoErrors();
    }

    [Fact]
    public void OfflineEarningsShowAfterThirtyMinutesAndCollectingAddsThem()
    {
        AwayFor(30);
        // The factor of 1.5 scales the offline coins.
        PlayerPrefs.SetFloat("OffLineCoinGainDeGreen", 1.5f);
        StartGame();
        Run("frames 30");
        Assert.Equal("90", Label(OffLine + "Label-OffLineCoin"));   // 30 min × 2 × 1.5
        var panel = Find<TweenPosition>("UI Root/Panel-OffLineCoin");
        Assert.Equal(1f, panel.tweenFactor);   // slid in
        // The play area's collider is off while the panel is open.
        Assert.False(Find<BoxCollider2D>("Input").enabled);   // no play while it is open
        Assert.False(Active(OffLine + "Button-Double"));       // no ad loaded

        // Collecting adds the 90 to the 10 starting coins, giving 100. The saved stamp is reset to
        // the present.
        Run("click " + OffLine + "Button-Collection", "frames 30");
        Assert.Equal(100, Game.PlayerCoinNumber);
        Assert.Equal("100", Label("UI Root/Panel-Coin/Sprite-Coin/Label-Coin"));
        Assert.True(Find<BoxCollider2D>("Input").enabled);
        Assert.Equal(0f, panel.tweenFactor);   // slid out
        Assert.True(Math.Abs(Now - long.Parse(PlayerPrefs.GetString("QuitTime", "0"))) <= 2);
        NoErrors();
    }

    [Fact]
    public void QuitAndRestartKeepCoinsLevelUpgradesCarsAndLanguage()
    {
        StartGame();
        Game.AddCoin(190);   // 200 coins
        // One speed upgrade takes fire speed to 4 and SpeedUpCoser to 2, as checked after the
        // restart.
        Run("click UI Root/Panel-Upgrade/Sprite-BottomBg/Container-SpeedUp/Button-UpGrade");
        Run("click " + Upper + "Button-Car", "scroll " + Shop + "Sprite-CarBg/Scroll View -300",
            "click " + Shop + "Button-Buy", "click " + Shop + "Button-Ok");
        Run("click " + Upper + "Button-Setting", "click " + Upper + "Button-Language",
            "click UI Root/Panel-LanguageSetting/Dialog-LanguageSetting/Grid/Button-FR");
        LocalizationManager.CurrentLanguage = "English";   // a new process starts without it
        // The level index goes from 1 to 2.
        Game.AddLvIndex();
        int coins = Game.PlayerCoinNumber;

        // Restart quits and starts again on the same saved data.
        Restart();
        Assert.Equal(coins, Game.PlayerCoinNumber);
        Assert.Equal(2, Game.CurrentLevelIndex);
        Assert.Equal(4, Game.BulletNumberPerSecond);
        Assert.Equal(2, Game.SpeedUpCoser);
        Assert.Equal("4", Find<LocalizationParamsManager>("UI Root/Panel-Upgrade/Sprite-BottomBg/Container-SpeedUp/Label-FireSpeedNumber").GetParameterValue("fire"));
        Assert.Equal(1, Game.CarPool[1]);
        Assert.Equal(200, Game.CarCost);
        Assert.Equal("Car-01(Clone)", Assert.Single(GameObject.FindGameObjectsWithTag("Player")).name);
        Run("click " + Upper + "Button-Car");
        Assert.Equal("2/13", Label(Shop + "Container-Upper/Sprite/Label-CarNumber"));
        Assert.Equal("French", Game.LanguageSetting);
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        NoErrors();
    }

    // ---------------------------------------------------------------- the rules they rest on

    [Fact]
    public void OfflineRewardNeedsTwentyMinutesAndIsCappedAtTwoHundredFortyTimesTheFactor()
    {
        // Nineteen minutes pays nothing, so the panel stays out and play stays enabled.
        AwayFor(19);
        StartGame();
        Assert.Equal("0", Label(OffLine + "Label-OffLineCoin"));
        Assert.Equal(0f, Find<TweenPosition>("UI Root/Panel-OffLineCoin").tweenFactor);
        Assert.True(Find<BoxCollider2D>("Input").enabled);

        // 20 minutes × 2 × factor 1 = 40.
        RestartAwayFor(20, 1f);
        Assert.Equal("40", Label(OffLine + "Label-OffLineCoin"));
        RestartAwayFor(300, 1.5f);
        Assert.Equal("360", Label(OffLine + "Label-OffLineCoin"));   // 240 × 1.5, not 900
        NoErrors();
    }

    [Fact]
    public void OfflineEarningsPayOnlyForTimeAway_AndCoinChangesRefreshAnUpgradeButton()
    {
        AwayFor(10);
        StartGame();
        // The stamp now looks ten minutes older, yet loading a level within the session pays
        // nothing.
        Aged(10);                              // ten minutes of play, then the next level's load
        Run("scene main");
        Assert.Equal("0", Label(OffLine + "Label-OffLineCoin"));
        Aged(30);                              // a long session, then a quick restart
        // The quit and immediate start leave no time away, so the aged stamp pays nothing.
        Restart();
        Assert.Equal("0", Label(OffLine + "Label-OffLineCoin"));

        Relaunch(() =>
        {
            // 45 minutes away, 1 coin, and a car price of 90, to check the upgrade button against
            // the coin count.
            AwayFor(45);
            PlayerPrefs.SetInt("PlayerCoinNumber", 1);
            PlayerPrefs.SetInt("SpeedUpCoser", 3);
            PlayerPrefs.SetInt("CarCost", 90);
        });
        // 45 × 2 = 90, with no factor saved.
        Assert.Equal("90", Label(OffLine + "Label-OffLineCoin"));
        Assert.InRange(Now - long.Parse(PlayerPrefs.GetString("QuitTime", "0")), 45 * 60, 45 * 60 + 2);   // kept until collected
        var speedUp = Find<UIButton>("UI Root/Panel-Upgrade/Sprite-BottomBg/Container-SpeedUp/Button-UpGrade");
        // One coin is too few for the speed upgrade, so its button is disabled.
        Assert.False(speedUp.enabled);
        Run("click " + OffLine + "Button-Collection");
        // Collecting brings the coins to 91, and the upgrade button is refreshed to enabled.
        Assert.True(speedUp.enabled);
        Run("click " + Upper + "Button-Car", "scroll " + Shop + "Sprite-CarBg/Scroll View -300", "click " + Shop + "Button-Buy");
        // The car at 90 leaves 1 coin, and the upgrade button is disabled again.
        Assert.Equal(1, Game.PlayerCoinNumber);
        Assert.False(speedUp.enabled);
        NoErrors();
    }

    /// <summary>The saved time stamp moved back, as if that many minutes of play had passed since it was written.</summary>
    static void Aged(int minutes) => PlayerPrefs.SetString("QuitTime", (long.Parse(PlayerPrefs.GetString("QuitTime", "0")) - minutes * 60).ToString());

    void RestartAwayFor(int minutes, float factor) => Relaunch(() =>
    {
        // The away time and the factor are written before the new start reads them.
        AwayFor(minutes);
        PlayerPrefs.SetFloat("OffLineCoinGainDeGreen", factor);
    });

    [Fact]
    public void ShopsRefuseWhatIsNotPaidForOrUnlocked()
    {
        StartGame();   // 10 coins; a car costs 100
        // With 10 coins the purchase of a 100-coin car is refused, and price, ownership and
        // buttons are unchanged.
        Run("click " + Upper + "Button-Car", "scroll " + Shop + "Sprite-CarBg/Scroll View -300", "click " + Shop + "Button-Buy");
        Assert.Equal(10, Game.PlayerCoinNumber);
        Assert.Equal(100, Game.CarCost);
        Assert.Equal(0, Game.CarPool[1]);
        Assert.Equal("1/13", Label(Shop + "Container-Upper/Sprite/Label-CarNumber"));
        Assert.True(Active(Shop + "Button-Buy"));
        Assert.False(Active(Shop + "Button-Ok"));

        Run("click " + Upper + "Button-BackThems", "scroll " + Themes + "Sprite-ThemsBg/Scroll View -400");
        Assert.False(Active(Themes + "Button-Ok"));   // theme 1 is still locked
        // Only the first theme counts as owned.
        Assert.Equal("1/11", Label(Themes + "Container-Upper/Sprite/Label-Number"));
        NoErrors();
    }
}
