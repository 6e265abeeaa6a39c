/*
 * Drives the battle scene through host commands to check the boss flow. The boss button appears
 * from level five. Its first press offers camera or gallery. An image-path message from the
 * Android side then records the photo and opens the picker, and later photos need a watched ad.
 * The picker's tiles are read by object name, so files written into DataPath as imageN.jpg become
 * tiles and other names do not. Selections live in PlayerPrefs (checkBossIndex, checkState), so
 * most tests set a level, save, reload main02 and then click. A fifth level either puts the chosen
 * photo on boss stones or falls back to a trump level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boss button, the photo flow, the boss gallery, boss levels and every fifth level.</summary>
public class BossTests : GameTest
{
    const string HitBoss = "UI Root/Panel-BossShow/Button-HitBoss";
    const string OpenGallery = "UI Root/Panel-OpenGallery";
    const string Panel = "UI Root/Panel-BossSelect";
    /// <summary>
    /// Bg ends with a slash so child names are appended directly, while Panel and Grid do not, so
    /// callers add the "/" themselves.
    /// </summary>
    const string Bg = Panel + "/Sprite-PanelBg/";
    const string Grid = Bg + "Scroll View/Grid";

    [Fact]
    public void FromLevelFiveTheBossButtonAsksForAPhotoTheNewPhotoIsSelectedAndTheNextNeedsAnAd()
    {
        StartGame();
        // At level 1 the boss button is still hidden.
        Assert.False(Active(HitBoss));                                   // level 1
        // The android flag sets the platform before the reload, so the gallery and camera requests
        // reach AndroidJavaObject and show up in its CallLog.
        Level(5, android: true);
        Assert.True(Active(HitBoss));

        Run("click " + HitBoss);                                         // first press: camera or gallery
        Assert.True(Active(OpenGallery));
        Assert.False(Active(Panel));
        Run("click " + OpenGallery + "/Sprite-Bg/Button-OpenGalley");
        // With no photo on disk the requested file name is image0.jpg, the first free numbered
        // name.
        Assert.Contains("OpenGallery(GameController,image0.jpg)", AndroidJavaObject.CallLog);
        Assert.False(Active(OpenGallery));

        // One frame lets the picker build its grid before Tiles reads the children.
        Run("click " + HitBoss, "frames 1");                             // now the picker, with no photo yet
        Assert.Equal(new[] { "Item-Camera", "Item-Reward" }, Tiles());
        Run("click " + Grid + "/Item-Camera");
        Assert.True(Active(OpenGallery));
        Run("click " + OpenGallery + "/Sprite-Bg/Button-OpenCamera");
        Assert.Contains("OpenCamera(GameController,image0.jpg)", AndroidJavaObject.CallLog);

        // The file has to exist before the message arrives, since a name with no file is ignored
        // (see the failed-message test).
        Photo(0);
        // This photo spends the one ready attempt (1 → 0) and marks the first boss opening as
        // done.
        Run("send GameController onImagePath image0.jpg", "frames 2");
        Assert.Equal(1, PlayerPrefs.GetInt("FirstBossOpen"));
        Assert.Equal(0, PlayerPrefs.GetInt("ReadyPhotoTimes"));
        Assert.True(Active(Panel));
        Assert.Equal(new[] { "image0", "Item-Camera", "Item-Reward" }, Tiles());
        Assert.True(Active(Grid + "/image0/Sprite-Selected"));
        Assert.Equal("image0.jpg", Find<UITexture>(Grid + "/image0/Texture-Photo").mainTexture.name);
        Assert.True(Find<UIButton>(Bg + "Button-Start").enabled);

        // No attempt left: the camera tile does nothing until a watched ad gives one.
        Run("click " + Grid + "/Item-Camera");
        Assert.False(Active(OpenGallery));
        // The reward payload grants one attempt (0 → 1) and reopens the camera or gallery choice
        // directly, hiding the picker.
        Run("send GameController OnRewardWatchFinished 1,REWARD_NEW_PHOTO");
        Assert.Equal(1, PlayerPrefs.GetInt("ReadyPhotoTimes"));
        Assert.True(Active(OpenGallery));
        Assert.False(Active(Panel));
        NoErrors();
    }

    [Fact]
    public void TheBossPanelSelectsTogglesAndSwitchesDeleteMode()
    {
        // Two photos give two photo tiles ahead of the camera and reward tiles.
        Photo(0); Photo(1);
        OpenBossPanel();
        Assert.Equal(new[] { "image0", "image1", "Item-Camera", "Item-Reward" }, Tiles());
        Assert.True(Active(Grid + "/image0/Sprite-Selected"));          // the saved index 0 comes back

        // Selecting a photo saves its index and switches boss use on (checkState 1).
        Run("click " + Grid + "/image1");
        Assert.False(Active(Grid + "/image0/Sprite-Selected"));
        Assert.True(Active(Grid + "/image1/Sprite-Selected"));
        Assert.True(Find<UIButton>(Bg + "Button-Start").enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("checkBossIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("checkState"));

        // Each click on the toggle flips checkState between 0 and 1.
        Run("click " + Bg + "Trogger-UseBall");
        Assert.Equal(0, PlayerPrefs.GetInt("checkState"));
        Run("click " + Bg + "Trogger-UseBall");
        Assert.Equal(1, PlayerPrefs.GetInt("checkState"));

        // Delete mode swaps the button sprite to _2 and marks only photo tiles for deletion. It
        // also hides the selection, disables Start and clears the toggle.
        Run("click " + Bg + "Button-Garbegr");                           // delete mode
        Assert.Equal("ui_hitboss_gc_2", Find<UISprite>(Bg + "Button-Garbegr").spriteName);
        Assert.True(Active(Grid + "/image0/Sprite-Delete"));
        Assert.False(Active(Grid + "/Item-Camera/Sprite-Delete"));
        Assert.False(Active(Grid + "/image1/Sprite-Selected"));
        Assert.False(Find<UIButton>(Bg + "Button-Start").enabled);
        Assert.False(Find<UIToggle>(Bg + "Trogger-UseBall").value);
        Run("click " + Bg + "Button-Garbegr");                           // and out again
        Assert.Equal("ui_hitboss_gc_1", Find<UISprite>(Bg + "Button-Garbegr").spriteName);
        Assert.False(Active(Grid + "/image0/Sprite-Delete"));
        NoErrors();
    }

    [Fact]
    public void ADeleteMovesTheLaterPhotosDownSoTheNextNameIsNewAndTheRestPlays()
    {
        Photo(0);
        // The marker byte 7 tells this file apart from Photo's two-byte content after the rename.
        System.IO.File.WriteAllBytes(Path.Combine(DataPath, "image1.jpg"), new byte[] { 7 });
        StartGame();
        // The platform is set after StartGame, so the later camera request is logged.
        Application.platform = RuntimePlatform.Android;
        OpenBossPanel(10);
        // In delete mode a photo click deletes image0.jpg and renames image1.jpg to image0.jpg, so
        // numbering stays gapless. Delete mode then ends.
        Run("click " + Bg + "Button-Garbegr", "click " + Grid + "/image0", "frames 1");
        Assert.Equal(new byte[] { 7 }, System.IO.File.ReadAllBytes(Path.Combine(DataPath, "image0.jpg")));
        Assert.False(System.IO.File.Exists(Path.Combine(DataPath, "image1.jpg")));
        Assert.Equal(new[] { "image0", "Item-Camera", "Item-Reward" }, Tiles());
        Assert.Equal("ui_hitboss_gc_1", Find<UISprite>(Bg + "Button-Garbegr").spriteName);

        Run("click " + Grid + "/image0", "click " + Grid + "/Item-Camera", "click " + OpenGallery + "/Sprite-Bg/Button-OpenCamera");
        // With one photo left, the next camera name is image1.jpg.
        Assert.Contains("OpenCamera(GameController,image1.jpg)", AndroidJavaObject.CallLog);
        // From the menu one tap starts level 10, which uses the selected photo.
        Tap(1);
        Assert.Equal(ELevelType.BossAndTrmp, Game.CurrentLevelType);
        Assert.Equal("image0.jpg", Game.CurrentSelectedBossTexure.name);
        NoErrors();
    }

    [Fact]
    public void ABossLevelHasPhotoStonesAndAWinKeepsTheLevel()
    {
        Photo(0); Photo(1);
        OpenBossPanel();
        // Start closes the panel with image1 chosen, so the level that follows is a boss level.
        Run("click " + Grid + "/image1", "click " + Bg + "Button-Start");
        Assert.False(Active(Panel));
        Tap(1);

        var battle = GameObject.FindGameObjectWithTag("BattleController").GetComponent<BattleManager>();
        Assert.Equal(EGameState.GameBattle, battle.GameState);
        // A boss level started from the panel raises stone HP by this multiplier.
        Assert.Equal(3, Game.BossHpMulti);
        // This is the highest HP a normal stone of the level can get, so boss stones must lie
        // between it and three times it.
        float maxNormalHp = battle.CurrentLevelModel.MaxHpY * Game.GetHurtDamagePerSecond() * Game.MultiDiffcult;
        Stone[] stones = LiveStones();
        Assert.NotEmpty(stones);
        foreach (Stone stone in stones)
        {
            Assert.Equal(EStoneType.Boss, stone.StoneModel.StoneType);
            Assert.InRange(stone.StoneModel.InitHp, maxNormalHp, maxNormalHp * Game.BossHpMulti);
            // The photo is shown through the material of the stone's Spin-Face child mesh.
            Assert.Equal("image1.jpg", stone.transform.Find("Spin-Face").GetComponent<MeshRenderer>().material.mainTexture.name);
        }

        PlayToWin(battle);
        Assert.True(Active("UI Root/Panel-Win/Win/Label-BossLevelInfo"));
        // Winning a boss level does not advance the level, both in memory and in the saved
        // lvIndex.
        Assert.Equal(5, Game.CurrentLevelIndex);
        Assert.Equal(5, PlayerPrefs.GetInt("lvIndex"));
        NoErrors();
    }

    [Fact]
    public void EveryFifthLevelIsATrumpLevelOrHasTheChosenPhotoOnItsBossStones()
    {
        StartGame();
        // Seeding the host's randomness keeps the trump level's stones the same from run to run.
        Run("seed 1");
        Level(10);
        // The first tap starts the level and the second starts the battle.
        Tap(2);
        Assert.Equal(ELevelType.Trump, Game.CurrentLevelType);
        AssertTrumpStones();

        Photo(0);
        OpenBossPanel(10);
        // Clicking the photo also switches boss use on. Close keeps the choice without starting a
        // boss level.
        Run("click " + Grid + "/image0", "click " + Bg + "Button-Close");   // the photo, boss use on
        Tap(2);
        Assert.Equal(ELevelType.BossAndTrmp, Game.CurrentLevelType);
        var battle = GameObject.FindGameObjectWithTag("BattleController").GetComponent<BattleManager>();
        float maxNormalHp = battle.CurrentLevelModel.MaxHpY * Game.GetHurtDamagePerSecond() * Game.MultiDiffcult;
        Stone[] before = LiveStones();
        // Unlike a level started with the Start button, these boss stones get no HP multiplier.
        Assert.All(before, s => Assert.True(s.StoneModel.InitHp <= maxNormalHp));   // no boss HP multiplier

        // Fire under the largest stone until it splits: its halves carry the photo too.
        Stone parent = before.OrderBy(s => s.StoneModel.SizeType).Last();
        // Each move maps world x to screen pixels: (x/7.5 + 0.5) × 750. For example, x = 1.5 gives
        // 0.7 × 750 = 525. The loop ends once the parent is destroyed, or after 3000 moves.
        for (int n = 0; n < 3000 && parent; n++) Run("move " + (int)((parent.transform.position.x / 7.5f + 0.5f) * 750) + " 300");
        // A new stone one size smaller shows that the split happened.
        Assert.Contains(LiveStones(), s => s.StoneModel.SizeType == parent.StoneModel.SizeType - 1 && !before.Contains(s));
        foreach (Stone stone in LiveStones())
        {
            Assert.Equal(EStoneType.Boss, stone.StoneModel.StoneType);
            Assert.Equal("image0.jpg", stone.transform.Find("Spin-Face").GetComponent<MeshRenderer>().material.mainTexture.name);
        }
        // "show Stone" prints the stones' state to Output, where the photo's texture name appears.
        Run("show Stone");
        Assert.Contains("texture=image0.jpg", Output.ToString());
        NoErrors();
    }

    [Fact]
    public void ABossChoiceSavedOnSurvivesTheReloadToTheNextFifthLevel()
    {
        Photo(0);
        // Level 9, so winning moves play on to level 10, a fifth level.
        OpenBossPanel(9);
        Run("click " + Grid + "/image0", "click " + Bg + "Button-Close");
        Tap(2);
        PlayToWin(GameObject.FindGameObjectWithTag("BattleController").GetComponent<BattleManager>());
        // Releasing the fire button and pressing ContinueInput go past the win screen.
        // RunUntilMenu then waits for the reloaded menu.
        Run("release", "mousedown ContinueInput");
        Commands.RunUntilMenu();
        Tap(1);
        Assert.Equal(10, Game.CurrentLevelIndex);
        // The choice is read back from saved data after the reload, so level 10 is a boss level.
        Assert.Equal(ELevelType.BossAndTrmp, Game.CurrentLevelType);
        NoErrors();
    }

    [Fact]
    public void FailedOrMissingPhotoMessagesChangeNothing()
    {
        StartGame();
        Level(5, android: true);
        // Both a "Fail" path and a name with no file on disk are ignored.
        Run("send GameController onImagePath Fail", "send GameController onImagePath image3.jpg", "frames 2");
        Assert.Equal(0, Game.IsFirstBossOpen);
        Assert.Equal(1, Game.ReadyPhotoTimes);
        Assert.False(Active(Panel));
        NoErrors();
    }

    [Fact]
    public void TheGalleryListsOnlyNumberedPhotosInOrderAndReopensOnTheSavedOne()
    {
        // The photos are written out of numeric order.
        foreach (int n in new[] { 10, 2, 1 }) Photo(n);
        // These names do not match imageN.jpg and must not become tiles.
        foreach (string other in new[] { "imageA.jpg", "photo.jpg", "image4.png" })
            File(Path.Combine(DataPath, other));
        OpenBossPanel();
        // Tiles come in numeric order, so image10 follows image2.
        Assert.Equal(new[] { "image1", "image2", "image10", "Item-Camera", "Item-Reward" }, Tiles());

        // Reopening the picker through the boss button restores the saved selection.
        Run("click " + Grid + "/image10", "click " + Bg + "Button-Close", "click " + HitBoss, "frames 1");
        Assert.True(Active(Grid + "/image10/Sprite-Selected"));
        Assert.False(Active(Grid + "/image1/Sprite-Selected"));
        NoErrors();
    }

    [Fact]
    public void AFifthLevelWithoutTheChosenPhotoFallsBackToTrump()
    {
        // photo.jpg brings the folder's jpg count to two while only image0.jpg is numbered.
        Photo(0);
        File(Path.Combine(DataPath, "photo.jpg"));
        StartGame();
        // The choice is set on the manager directly, without the panel.
        Game.IsCheckedBoss = true;
        Game.CheckBossIndex = 2;                                          // more than the jpg files
        Level(10);
        Tap(1);
        Assert.Equal(ELevelType.Trump, Game.CurrentLevelType);

        Game.CheckBossIndex = 1;                                          // counted, but image1.jpg is missing
        Level(10);
        Tap(1);
        Assert.Equal(ELevelType.Trump, Game.CurrentLevelType);
        Assert.Null(Game.CurrentSelectedBossTexure);
        Assert.True(Game.IsCheckedBoss);                                  // the saved choice is still on

        // Level 6 is not a multiple of five, so its stones are normal even with a boss choice
        // saved.
        Level(6);                                                         // not a fifth level
        Tap(2);
        Assert.Equal(ELevelType.Normal, Game.CurrentLevelType);
        Assert.NotEmpty(LiveStones());
        Assert.All(LiveStones(), s => Assert.Equal(EStoneType.Normal, s.StoneModel.StoneType));
        NoErrors();
    }

    // ---------------------------------------------------------------- helpers

    void Photo(int n) => File(Path.Combine(DataPath, "image" + n + ".jpg"));

    static void File(string path)
    {
        // DataPath is new for each test, so the folder may not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8 });
    }

    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a closed panel hides all its
    /// children.
    /// </summary>
    static bool Active(string path) => Commands.Find(path).activeInHierarchy;

    /// <summary>
    /// The tile names come back in hierarchy order, which is the grid's display order.
    /// </summary>
    static string[] Tiles() => Commands.Find(Grid).GetComponentsInChildren<GalleryItemContro>().Select(i => i.name).ToArray();

    /// <summary>
    /// Objects tagged Stone without a Stone component or model are left out.
    /// </summary>
    static Stone[] LiveStones() =>
        GameObject.FindGameObjectsWithTag("Stone").Select(g => g.GetComponent<Stone>()).Where(s => s != null && s.StoneModel != null).ToArray();

    /// <summary>Saves the level (API) and loads the battle scene again to its menu.</summary>
    void Level(int level, bool android = false)
    {
        // Saving before the reload lets the new scene load the chosen level.
        Game.CurrentLevelIndex = level;
        Game.SaveAll();
        if (android) Application.platform = RuntimePlatform.Android;
        Run("scene main02");
        Commands.RunUntilMenu();
    }

    /// <summary>At the level, past the first boss opening, the boss button opens the picker.</summary>
    void OpenBossPanel(int level = 5)
    {
        // A new game starts when no manager exists or the manager has been destroyed.
        if (Game == null || !Game) StartGame();
        // Marking the first opening as done makes the boss button open the picker rather than the
        // camera or gallery choice.
        Game.IsFirstBossOpen = 1;
        Level(level);
        Run("click " + HitBoss, "frames 1");
        Assert.True(Active(Panel));
    }

    /// <summary>Taps the play area (from the menu the first tap starts the level, the next the battle), then 60 frames.</summary>
    void Tap(int taps)
    {
        // 375 is the middle of the 750-pixel width used by the move commands.
        for (int i = 0; i < taps; i++) Run("press 375 300", "release");
        Run("frames 60");
    }

    /// <summary>Holds the fire button and follows the lowest stone until the level is won.</summary>
    void PlayToWin(BattleManager battle)
    {
        // The loop is capped at 30000 moves. With no stone left the aim stays at x = 0, the
        // middle.
        for (int n = 0; n < 30000 && battle.GameState != EGameState.GameWin; n++)
        {
            Transform lowest = LiveStones().Select(s => s.transform).OrderBy(t => t.position.y).FirstOrDefault();
            float x = lowest != null ? lowest.position.x : 0;
            Run("move " + (int)((x / 7.5f + 0.5f) * 750) + " 300");
        }
        Assert.Equal(EGameState.GameWin, battle.GameState);
    }

    void AssertTrumpStones()
    {
        Stone[] stones = LiveStones();
        Assert.NotEmpty(stones);
        foreach (Stone stone in stones)
        {
            Assert.Equal(EStoneType.HidenBoth, stone.StoneModel.StoneType);
            Assert.False(stone.transform.Find("Canvas").gameObject.activeSelf);   // hidden HP
            string skin = stone.GetComponent<SpriteRenderer>().sprite.name;
            // The skin's number after the last underscore must lie between 3 and 18.
            Assert.InRange(int.Parse(skin.Substring(skin.LastIndexOf('_') + 1)), 3, 18);
        }
    }
}
