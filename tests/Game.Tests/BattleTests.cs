/*
 * Plays the battle scene through host commands such as press, move, click, trigger and frames,
 * then checks BattleManager's state, saved prefs and the labels and panels each action should
 * change. Each test calls StartGame, sometimes after seeding prefs, and ends with NoErrors. The
 * helpers read objects by scene path. ShootUntil keeps a held touch under a stone one frame at a
 * time, so most flows rely on Play leaving the press down.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The battle flow (BattleManager) driven through the host's battle scene as a player would.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Upper is the battle HUD's panel path. Guide is a prefix that takes a level guide's name,
    /// such as One or Five, and then /Button-Guide for its button.
    /// </summary>
    const string Upper = "UI Root/Panel-BattleUpper", Guide = "UI Root/Panel-Guide/Panel-Guide";

    static BattleManager Battle => Find<BattleManager>("BattleController");
    static string Label(string path) => Find<UILabel>(path).text;
    /// <summary>A panel that slides in forward is coming or has come in (a tween never played has factor 0).</summary>
    static bool In(string path) => Find<TweenPosition>(path) is var t && t.direction > 0 && (t.enabled || t.tweenFactor > 0);
    static Stone[] Stones => GameObject.FindGameObjectsWithTag("Stone").Select(g => g.GetComponent<Stone>()).ToArray();
    /// <summary>
    /// First throws when no parameter has the name, so a missing parameter fails the test rather
    /// than comparing as empty.
    /// </summary>
    static string Param(string path, string name) => Find<I2.Loc.LocalizationParamsManager>(path)._Params.First(p => p.Name == name).Value;
    static string HpText(Stone s) => s.transform.Find("Canvas/Text-Hp").GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Maps a world x onto the 750-pixel screen width across 7.5 world units: x = 0 gives 375, x =
    /// 3.75 gives 750, and x = -1.5 gives (-0.2 + 0.5) × 750 = 225.
    /// </summary>
    static int Px(float x) => (int)((x / 7.5f + 0.5f) * 750);

    /// <summary>From the menu: the press that starts the level, and the level guide's button when it shows.</summary>
    void Play(string guide = "One")
    {
        // No release follows the press, so the touch stays down and ShootUntil can steer it with
        // move commands while it fires.
        Run("seed 1", "press 375 300", "click " + Guide + guide + "/Button-Guide");
    }

    /// <summary>Steers the held touch under a stone (the given one, else the first) until done.</summary>
    void ShootUntil(Func<bool> done, Func<Stone> target = null, int maxFrames = 9000)
    {
        for (int n = 0; !done(); n++)
        {
            // Checked before each frame, so a condition that never comes true fails after
            // maxFrames frames instead of looping forever.
            Assert.True(n < maxFrames, "not done within " + maxFrames + " frames");
            // When the target gives null, as once its stone is gone, the first stone is aimed at
            // instead. With no stones the frame just runs without a move.
            Stone stone = target?.Invoke() ?? Stones.FirstOrDefault();
            if (stone != null) Run("move " + Px(stone.transform.position.x) + " 300");
            Run("frames 1");
        }
    }

    [Fact]
    public void APressStartsTheLevelAndShotStonesSplitBreakAndDropCoins()
    {
        StartGame();
        Assert.Equal(EGameState.GameStart, Battle.GameState);
        Play();
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.True(In(Upper) && !In("UI Root/Panel-MainRun"));

        // Stones fly in with HP from the level model: rolled in [MinHpX, MaxHpY] x damage per second x difficulty.
        LevelModel model = Battle.CurrentLevelModel;
        // k scales both bounds of the HP check below. There the lower bound is truncated to int
        // while the upper bound stays a float.
        float k = Game.GetHurtDamagePerSecond() * Game.MultiDiffcult;
        Stone center = null;
        // The assignment inside the condition keeps the first centre-sized stone found, so center
        // is set once ShootUntil returns.
        ShootUntil(() => (center = Stones.FirstOrDefault(s => s.StoneModel.SizeType == EStoneSizeType.E_Center)) != null);
        foreach (Stone s in Stones.Where(s => s.StoneModel.IsNewStone))
            Assert.InRange(s.StoneModel.InitHp, (int)(model.MinHpX * k), model.MaxHpY * k);
        Run("frames 1");
        int hp = center.StoneModel.CurrentHp;
        Assert.Equal("" + hp, HpText(center));

        // Held press fires; the first hit takes the bullet's damage off the HP and adds it to the score once.
        int before = 0;
        // The second clause only stores the score; it is false while the score is not negative.
        // Once HP has dropped, the first clause short-circuits, so before keeps the score from the
        // check just before the hit.
        ShootUntil(() => center.StoneModel.CurrentHp < hp || (before = Battle.Score) < 0, () => center);
        // These checks take the first hit's damage to be 1: the HP drops by one and the score
        // rises by one.
        Assert.Equal(hp - 1, center.StoneModel.CurrentHp);
        Assert.Equal("" + (hp - 1), HpText(center));
        Assert.Equal(before + 1, Battle.Score);
        Assert.Equal("" + Battle.Score, Label(Upper + "/Label-Score"));

        // It splits into two small stones with half its HP; they break and drop coins.
        Vector3 at = center.transform.position;
        // Shoots on until center compares equal to null, which it does once the stone is
        // destroyed.
        ShootUntil(() => center == null, () => center);
        // The halves are picked out by standing at the destroyed stone's height, within 0.01; the
        // expected HP is halved with integers, so 7 gives 3.
        Stone[] halves = Stones.Where(s => Mathf.Abs(s.transform.position.y - at.y) < 0.01f).ToArray();
        Assert.Equal(2, halves.Length);
        Assert.All(halves, s => Assert.Equal(hp / 2, s.StoneModel.InitHp));
        // Aims at each remaining half in turn. The loop ends once both compare equal to null.
        ShootUntil(() => halves.All(s => s == null), () => halves.FirstOrDefault(s => s != null));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Coin"));
        Assert.True(Find<UIProgressBar>(Upper + "/Progress-Exp").value > 0);
        Assert.NotEqual("0%", Label(Upper + "/Progress-Exp/Label-PercentValue"));

        int coins = Game.PlayerCoinNumber;
        // As with stones, the trigger has every coin touch the car at once. The whole gain must
        // then match LvCoin and the coin label.
        Run("trigger Player Coin", "frames 30");
        Assert.True(Game.PlayerCoinNumber > coins);
        Assert.Equal(Game.PlayerCoinNumber - coins, Battle.LvCoin);
        Assert.Equal("" + Game.PlayerCoinNumber, Label("UI Root/Panel-Coin/Sprite-Coin/Label-Coin"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Coin"));
        NoErrors();
    }

    [Fact]
    public void BreakingTheFifthLevelWinsUnlocksATheme_AndContinueLoadsTheNextLevel()
    {
        StartGame();
        // Four raises take the level index from 1 to 5, so Play shows the fifth guide.
        for (int i = 1; i < 5; i++) Game.AddLvIndex();
        Game.ReduceDiffcultyHpParam = 0.05f;   // eased as after many deaths: every stone breaks at one hit
        int theme = Game.UnLockedThemIndex;
        Run("mousedown ContinueInput");        // no continue area before the win
        Play("Five");
        // With every stone breaking at one hit, aiming at the first stone each frame is enough to
        // reach the win.
        ShootUntil(() => Battle.GameState == EGameState.GameWin);
        Assert.True(In("UI Root/Panel-Win") && !In(Upper));
        Assert.Equal("5", Param("UI Root/Panel-Win/Win/Label-LevelInfo", "level"));
        Assert.Equal("" + Battle.Score, Label("UI Root/Panel-Win/Win/Label-Score"));
        Assert.Equal(6, PlayerPrefs.GetInt("lvIndex"));
        Assert.True(In("UI Root/Panel-UnLockThem"));
        // The sprite is named after the next theme: with theme 0 the name is st_bg_01.
        Assert.Equal("st_bg_0" + (theme + 1), Find<UISprite>("UI Root/Panel-UnLockThem/Panel-Them/Sprite-Them").spriteName);
        Assert.Equal(1, PlayerPrefs.GetInt("Them" + theme));
        // The flag is set for the theme index held before the win, and the saved unlocked index
        // moves up one.
        Assert.Equal(theme + 1, PlayerPrefs.GetInt("UnLocakedThemIndex"));

        Run("mousedown ContinueInput");
        Commands.RunUntilMenu();
        Assert.Equal(6, Game.CurrentLevelIndex);
        Run("release", "press 375 300");
        Assert.Equal(EGameState.GamePre, Battle.GameState);
        Assert.Equal("6", Label(Upper + "/Progress-Exp/Sprite-Cell0/Label-Level"));
        NoErrors();
    }

    [Fact]
    public void AStoneOnTheCarOpensTheDiePanel_RevivalOrTheLosePanelAndAnEasedReplay()
    {
        StartGame();
        Play();
        ShootUntil(() => Battle.Score >= 3);
        Run("trigger Stone Player");
        Assert.Equal(EGameState.GameLose, Battle.GameState);
        Assert.True(In("UI Root/Panel-Die"));
        // The death is counted and saved under CurrentLvDieNumner at once, before any revival
        // choice.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLvDieNumner"));

        // The revival reward: the car is back in battle, invincible (no collider) for 3 s.
        Run("send GameController OnRewardWatchFinished 1,REWARD_REVIVAL", "frames 1");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.Equal(1, Battle.RevivalTime);
        Assert.False(In("UI Root/Panel-Die"));
        Run("trigger Stone Player");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        // 190 frames, just over 3 s at 60 frames a second, outlast the invincibility, so the next
        // touch kills.
        Run("frames 190");

        // The second death: the countdown runs out to the lose panel.
        int score = Battle.Score;
        Run("trigger Stone Player");
        Assert.Equal(EGameState.GameLose, Battle.GameState);
        Run("frames 100");
        Assert.True(In("UI Root/Panel-Lose") && !In("UI Root/Panel-Die") && !In(Upper));
        Assert.Equal("" + score, Label("UI Root/Panel-Lose/Label-Score"));
        Assert.Equal("" + score, Param("UI Root/Panel-Lose/Label-BestScore", "score"));
        // The progress parameter is the lose panel's bar value as a truncated percent: 0.357 gives
        // 35.
        Assert.Equal("" + (int)(100f * Find<UIProgressBar>("UI Root/Panel-Lose/Progress-Exp").value), Param("UI Root/Panel-Lose/Label-CompletePercent", "progress"));
        Assert.NotEqual("0", Param("UI Root/Panel-Lose/Label-CompletePercent", "progress"));

        // Continue reloads the battle; the same level is played again with easier stones (0.9 a death).
        Run("frames 120", "click UI Root/Panel-Lose/Button-Continue");
        Commands.RunUntilMenu();
        Assert.Equal(1, Game.CurrentLevelIndex);
        Assert.Equal(score, Game.BestScore);
        Run("release", "press 375 300");
        Assert.Equal(EGameState.GamePre, Battle.GameState);   // no level guide after a death
        // Two deaths in this level scale the base MinHpX of 0.8 by 0.9 × 0.9 = 0.81, giving 0.648.
        Assert.Equal(0.8f * 0.81f, Battle.CurrentLevelModel.MinHpX, 4);
        NoErrors();
    }

    [Fact]
    public void ThePauseButtonStopsTheBattleUntilThePanelIsTapped()
    {
        StartGame();
        Play();
        Run("frames 5");
        Stone stone = Stones.First();
        Vector3 at = stone.transform.position;

        Run("click " + Upper + "/Button-Pause", "frames 60");
        Assert.Equal(EGameState.GamePause, Battle.GameState);
        Assert.True(Find<PausePanelContro>("UI Root/Panel-Pause").gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, stone.transform.position);

        Run("click UI Root/Panel-Pause", "frames 5");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.False(Find<PausePanelContro>("UI Root/Panel-Pause").gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(at, stone.transform.position);
        NoErrors();
    }

    [Fact]
    public void EachPaidUpgradeTakesItsCostRaisesValueAndCost_AndUnlocksTheNextTab()
    {
        StartGame();
        Game.AddCoin(1000);
        const string bar = "UI Root/Panel-Upgrade/";
        // Each row holds an upgrade tab, its container under Sprite-BottomBg, and getters for the
        // value it raises and its current cost. The rows are in the order the tabs unlock.
        var upgrades = new (string tab, string container, Func<float> value, Func<int> cost)[]
        {
            ("Button-Speed", "Container-SpeedUp", () => Game.BulletNumberPerSecond, () => Game.SpeedUpCoser),
            ("Button-Fire", "Container-DamageUp", () => Game.BulletDamage, () => Game.DamageUpCoser),
            ("Button-OnlineMoney", "Container-OnLineCoinUp", () => Game.OnLineCoinGainDegreen, () => Game.OnLineUpCoser),
            ("Button-OfflineMoney", "Container-OffLineCoinUp", () => Game.OffLineCoinGainDegreen, () => Game.OffLineUpCoser),
        };
        for (int i = 0; i < upgrades.Length; i++)
        {
            var u = upgrades[i];
            // Equal(j == i, ...) wants only the current tab enabled among it and the later ones.
            // Earlier tabs were opened by earlier rounds and are not checked.
            for (int j = i; j < upgrades.Length; j++)   // this tab and the later ones are still locked
                Assert.Equal(j == i, Find<UIButton>(bar + upgrades[j].tab).enabled);
            // Coins, cost and value are read before the clicks, since the getters return the new
            // figures afterwards.
            int coins = Game.PlayerCoinNumber, cost = u.cost();
            float value = u.value();
            Run("click " + bar + u.tab);
            Assert.True(Find<Transform>(bar + "Sprite-BottomBg/" + u.container).gameObject.activeSelf);
            Run("click " + bar + "Sprite-BottomBg/" + u.container + "/Button-UpGrade");
            Assert.Equal(coins - cost, Game.PlayerCoinNumber);
            Assert.True(u.value() > value);
            Assert.True(u.cost() > cost);
            // The button's label shows the raised cost in GamePoorManager's number format, and
            // buying enables the next tab.
            Assert.Equal(GamePoorManager.GetNumberToString(u.cost()), Label(bar + "Sprite-BottomBg/" + u.container + "/Button-UpGrade/Label"));
            if (i + 1 < upgrades.Length) Assert.True(Find<UIButton>(bar + upgrades[i + 1].tab).enabled);
        }
        Assert.Equal(GamePoorManager.GetNumberToString(Game.PlayerCoinNumber), Label("UI Root/Panel-Coin/Sprite-Coin/Label-Coin"));
        NoErrors();
    }

    [Fact]
    public void OnLevelTwoTheFreeUpgradeGuideGivesTheSpeedUpgrade()
    {
        StartGame();
        // One raise makes it level 2. Reloading main02 then brings up the menu, where the upgrade
        // guide points its hand at the speed tab.
        Game.AddLvIndex();
        Run("scene main02");
        Commands.RunUntilMenu();
        const string guide = "UI Root/Panel-UpgradeGuide/";
        Assert.True(Commands.Find(guide + "Button-Speed/HandParent/Texture-HandRight").activeInHierarchy);
        Assert.False(Commands.Find(guide + "Button-Fire").activeSelf);

        int coins = Game.PlayerCoinNumber;
        Run("click " + guide + "Button-Speed", "click " + guide + "Sprite-BottomBg/Container-SpeedUp/Button-UpGrade");
        // The guided purchase sets 12 bullets a second and costs no coins.
        Assert.Equal(12, Game.BulletNumberPerSecond);
        Assert.Equal(coins, Game.PlayerCoinNumber);
        Assert.False(Commands.Find("UI Root/Panel-UpgradeGuide").activeSelf);
        Assert.Equal(EGameState.CollectBossIcon, Battle.GameState);

        Run("press 375 300");   // the press then starts level 2 with its guide
        Assert.Equal(EGameState.GameGuideStart, Battle.GameState);
        Assert.True(In(Guide + "Two"));
        NoErrors();
    }

    [Fact]
    public void TheFirstLevelGuideHoldsTheBattleUntilItsButton()
    {
        StartGame();
        Run("press 375 300", "frames 120");
        Assert.Equal(EGameState.GameGuideStart, Battle.GameState);
        Assert.True(In(Guide + "One") && In(Upper));
        Assert.Empty(Stones);

        Run("click " + Guide + "One/Button-Guide", "frames 30");
        Assert.Equal(EGameState.GameBattle, Battle.GameState);
        Assert.False(In(Guide + "One"));
        Assert.NotEmpty(Stones);
        NoErrors();
    }

    [Fact]
    public void ALossCountsOnlyInBattle_AndOnceForStonesTouchingTogether()
    {
        StartGame();
        // Each Lose call below comes in a state other than GameBattle and is ignored: no death is
        // counted and no die panel comes in.
        Battle.Lose();                                   // on the menu
        Run("press 375 300");
        Battle.Lose();                                   // under the level guide
        Run("click " + Guide + "One/Button-Guide", "click " + Upper + "/Button-Pause");
        Battle.Lose();                                   // paused
        Assert.Equal(EGameState.GamePause, Battle.GameState);
        Assert.Equal(0, Game.CurreltLvDieNumber);
        Assert.False(In("UI Root/Panel-Die"));

        Run("click UI Root/Panel-Pause", "frames 120");
        Assert.True(Stones.Length > 1);
        Run("trigger Stone Player");                     // every stone touches the car at once
        Assert.Equal(EGameState.GameLose, Battle.GameState);
        Assert.Equal(1, Game.CurreltLvDieNumber);
        // One death sets the easing factor to 0.9, not once per touching stone.
        Assert.Equal(0.9f, Game.ReduceDiffcultyHpParam, 4);
        NoErrors();
    }

    [Fact]
    public void BrokenStonesMoveTheLevelThroughItsPhasesToAWinThatAdvancesTheLevelOnce()
    {
        StartGame();
        int theme = Game.UnLockedThemIndex;
        Play();
        LevelModel model = Battle.CurrentLevelModel;     // 20 exp in phases up to 30%, 60%, 100%
        // Before any break, the model holds the first phase's values.
        Assert.Equal((2, 0.8f, 1, 2), (model.ParentStoneNumber, model.MinHpX, model.MinExpBall, model.MaxExpBall));
        // 7 breaks of the 20 exp make 35%, past the 30% mark, so the second phase's values apply.
        Battle.IncreaseBreakNumber(7);
        Assert.Equal((3, 1f, 1, 4), (model.ParentStoneNumber, model.MinHpX, model.MinExpBall, model.MaxExpBall));
        Assert.Equal("35%", Label(Upper + "/Progress-Exp/Label-PercentValue"));
        // 13 of 20 is 65%, past 60%, giving the third phase; the level is not yet won at this
        // point.
        Battle.IncreaseBreakNumber(6);
        Assert.Equal((4, 1.2f, 2, 4), (model.ParentStoneNumber, model.MinHpX, model.MinExpBall, model.MaxExpBall));
        Assert.Equal(EGameState.GameBattle, Battle.GameState);

        Battle.IncreaseBreakNumber(7);
        Assert.Equal(EGameState.GameWin, Battle.GameState);
        Battle.IncreaseBreakNumber(1);                   // a stone breaking after the win wins nothing more
        Assert.Equal(2, Game.CurrentLevelIndex);
        Assert.Equal(theme, Game.UnLockedThemIndex);     // no theme after a level that is not a fifth
        Assert.False(In("UI Root/Panel-UnLockThem"));
        NoErrors();
    }

    [Fact]
    public void QuickBreaksShowCombos_CoinsPayWhatTheStoneCounted_AndAReusedCoinIsVisible()
    {
        PlayerPrefs.SetFloat("OnLineCoinGainDeGreen", 20);   // a stone is worth 20 coins a size step: all 20-coin pieces
        StartGame();
        Game.ReduceDiffcultyHpParam = 0.05f;                 // every stone has 1 HP
        Play();
        int picked = 0;
        Coin[] Coins() => GameObject.FindGameObjectsWithTag("Coin").Select(g => g.GetComponent<Coin>()).ToArray();
        bool Collect()   // once every coin on the floor has its value (set at its first frame)
        {
            // Counts the coins it collects and always returns false. As a second clause it
            // therefore collects each frame without ending ShootUntil. Coins still valued 0 are
            // left until all have a value, keeping picked in step with LvCoin.
            if (Coins().All(c => c.GetCoinNumber() > 0)) { picked += Coins().Length; Run("trigger Player Coin"); }
            return false;
        }

        // A coin lies 5 s, then blinks; one picked up while blinked out comes back visible.
        SpriteRenderer coin = null;
        // Shoots until some coin's renderer is off, meaning a coin caught in its blink, and keeps
        // that renderer.
        ShootUntil(() => (coin = Coins().Select(c => c.GetComponent<SpriteRenderer>()).FirstOrDefault(r => !r.enabled)) != null);
        // Shoots on until that coin's object goes inactive on being picked up.
        ShootUntil(() => !coin.gameObject.activeSelf || Collect());
        // It turns active again when reused. Its renderer must then be enabled rather than left
        // blinked out.
        ShootUntil(() => coin.gameObject.activeSelf || Collect());
        Assert.True(coin.enabled);

        ShootUntil(() => Battle.GameState == EGameState.GameWin || Collect());
        // Every coin here is worth 20, so the level's coins are 20 times the number picked up.
        Assert.Equal(20 * picked, Battle.LvCoin);
        var effects = Commands.Find("ExplodeEffectPool").GetComponentsInChildren<Transform>(true).Select(t => t.name);
        Assert.Contains("Combo2Effect(Clone)", effects);   // from the third break in a row within a second
        Assert.Contains("Combo3Effect(Clone)", effects);   // from the sixth
        NoErrors();
    }

    [Fact]
    public void APaidDamageUpgradeOutlastsTheLevelsEnd()
    {
        PlayerPrefs.SetInt("bulletNumberPerSecond", 4);   // the damage tab is open
        StartGame();
        const string damage = "UI Root/Panel-Upgrade/Sprite-BottomBg/Container-DamageUp/";
        Run("click UI Root/Panel-Upgrade/Button-Fire", "click " + damage + "Button-UpGrade");
        // One paid damage upgrade shows 10% on the damage label and a next cost of 3.
        Assert.Equal(("10%", "3"), (Label(damage + "Label-DamageNumber"), Label(damage + "Button-UpGrade/Label")));

        Play();
        // 20 breaks fill level 1's 20 exp and win it without any stone being shot.
        Battle.IncreaseBreakNumber(20);                   // level 1 won, then continue
        Run("mousedown ContinueInput");
        Commands.RunUntilMenu();
        Assert.Equal(2, Game.CurrentLevelIndex);
        Assert.Equal(("10%", "3"), (Label(damage + "Label-DamageNumber"), Label(damage + "Button-UpGrade/Label")));
        NoErrors();
    }
}
