/*
 * Checks the "upgrade" scene after loading it and letting two frames pass. The uGUI tests cover
 * which widgets the panel registers, their order, their click listeners, and dragging. The NGUI
 * tests cover which container the tab bar shows, each tab's sprite depth, and the guide's copy of
 * a tab. Model reaches the panel's private upgradeModel field through reflection, so renaming that
 * field makes GetField return null and the cast-and-read fail.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The "upgrade" scene: the uGUI upgrade panel on UIManager/UIBase, the older NGUI tab bar and its guide.</summary>
public class PanelFrameworkTests : GameTest
{
    const string Panel = "UIManager/Canvas/Panel_Upgrade";

    void LoadUpgrade()
    {
        // Every test calls this first. The two frames pass before any lookup or click.
        Run("scene upgrade", "frames 2");
    }

    static UpgradeModel Model(UpgradeCtr panel) =>
        (UpgradeModel)typeof(UpgradeCtr).GetField("upgradeModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);

    [Fact]
    public void PanelCapturesButtonOrderAndFollowsABackgroundDrag()
    {
        LoadUpgrade();
        UpgradeModel model = Model(Find<UpgradeCtr>(Panel));
        // Image_BG_N is the first child; the four buttons follow it.
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { model.SpeedBtnOrder, model.DamageBtnOrder, model.OnLineBtnOrder, model.OffLineBtnOrder });

        // The drag targets the background child, but the assertion below reads the whole panel's
        // position.
        Run("drag " + Panel + "/Image_BG_N 200 300");

        // Dragging the background must move the panel's own transform to the dropped world point
        // (200, 300, 0).
        Assert.Equal(new Vector3(200, 300, 0), Commands.Find(Panel).transform.position);
        NoErrors();
    }

    [Fact]
    public void AWidgetThatIsNotRegisteredGivesNoListenerAndOrderZero()
    {
        LoadUpgrade();
        UpgradeCtr panel = Find<UpgradeCtr>(Panel);
        int calls = 0;
        // "Text" is a real child, but without the "_N" suffix it is never registered.
        panel.AddButtonListener("Button_DamageUp", () => calls += 10);
        panel.AddButtonListener("Text", () => calls += 10);
        // Each unregistered name would add 10, so a total of 1 proves that only this listener was
        // attached.
        panel.AddButtonListener("Button_DamageUp_N", () => calls++);
        Find<UnityEngine.UI.Button>(Panel + "/Button_DamageUp_N").onClick.Invoke();

        Assert.Equal(1, calls);
        // An unregistered name gives order 0, not an error.
        Assert.Equal(0, panel.GetOrder("Button_DamageUp"));
        // Button_DamageUp_N is at child index 2, after Image_BG_N at 0 and the speed button at 1.
        Assert.Equal(2, panel.GetOrder("Button_DamageUp_N"));
        Assert.Null(panel.GetBehaviour("Button_DamageUp"));
        NoErrors();
    }

    [Fact]
    public void TabBarShowsTheClickedTabsContainerOnTop()
    {
        LoadUpgrade();
        const string tabs = "UI Root/Panel-UpgradeTabs";
        Run("click " + tabs + "/Button-Fire");

        Assert.False(Commands.Find(tabs + "/Sprite-BottomBg/Container-SpeedUp").activeSelf);
        Assert.True(Commands.Find(tabs + "/Sprite-BottomBg/Container-DamageUp").activeSelf);
        // The clicked tab is raised to depth 20, and the untouched tabs keep depth 10.
        Assert.Equal(20, Find<UISprite>(tabs + "/Button-Fire").depth);
        Assert.Equal(10, Find<UISprite>(tabs + "/Button-Speed").depth);

        Run("click " + tabs + "/Button-OfflineMoney");

        Assert.False(Commands.Find(tabs + "/Sprite-BottomBg/Container-DamageUp").activeSelf);
        Assert.True(Commands.Find(tabs + "/Sprite-BottomBg/Container-OffLineCoinUp").activeSelf);
        // The tab that was on top drops to 11 rather than back to 10.
        Assert.Equal(11, Find<UISprite>(tabs + "/Button-Fire").depth);
        Assert.Equal(20, Find<UISprite>(tabs + "/Button-OfflineMoney").depth);
        NoErrors();
    }

    [Fact]
    public void GuidesHighlightedCopyActsAsTheSpeedTab()
    {
        LoadUpgrade();
        const string tabs = "UI Root/Panel-UpgradeTabs";
        Run("click " + tabs + "/Button-Fire");

        // The guide's clone is clicked while Fire is on show. It must switch back to the speed
        // container just as the real Speed tab would.
        Run("click UI Root/Panel-HighlightGuide/Button-Speed(Clone)");

        Assert.True(Commands.Find(tabs + "/Sprite-BottomBg/Container-SpeedUp").activeSelf);
        Assert.False(Commands.Find(tabs + "/Sprite-BottomBg/Container-DamageUp").activeSelf);
        Assert.Equal(20, Find<UISprite>(tabs + "/Button-Speed").depth);
        NoErrors();
    }
}
