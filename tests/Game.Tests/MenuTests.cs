/*
 * Runs the battle scene's menu through the test harness. Each test seeds PlayerPrefs, starts the
 * game and drives the UI with text commands. It then checks game values or label text and ends
 * with NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu's upgrade ads and number texts, played through the battle scene's menu.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void AnUpgradeAdRaisesOnlyTheTabShown()
    {
        PlayerPrefs.SetInt("bulletNumberPerSecond", 4);   // every tab open
        PlayerPrefs.SetFloat("bulletDamage", 1.1f);
        PlayerPrefs.SetFloat("OnLineCoinGainDeGreen", 1.1f);
        Application.platform = RuntimePlatform.Android;
        StartGame();
        string[] tabs = { "Speed", "Fire", "OnlineMoney", "OfflineMoney" };
        // These getters line up with tabs by index, so values[j] reads the stat that tab j
        // upgrades.
        var values = new Func<float>[] { () => Game.BulletNumberPerSecond, () => Game.BulletDamage, () => Game.OnLineCoinGainDegreen, () => Game.OffLineCoinGainDegreen };
        foreach (string tab in tabs.Reverse()) Run("click UI Root/Panel-Upgrade/Button-" + tab);   // each tab's panel has started
        for (int i = 0; i < tabs.Length; i++)
        {
            float[] before = values.Select(v => v()).ToArray();
            // The same reward message is sent for every tab, so the panel on show must decide what
            // is raised.
            Run("click UI Root/Panel-Upgrade/Button-" + tabs[i], "send GameController OnRewardWatchFinished 1,REWARD_UPGRADE_SPEED");
            // i == j must match "increased", so only the shown tab's stat may grow and the other
            // three must stay put.
            for (int j = 0; j < tabs.Length; j++) Assert.Equal(i == j, values[j]() > before[j]);
        }
        NoErrors();
    }

    [Fact]
    public void ACoinCountOfMillionsShowsWithoutATrailingPoint()
    {
        PlayerPrefs.SetInt("PlayerCoinNumber", 12345678);
        StartGame();
        // 12,345,678 coins must show as exactly "12M", with no decimal part.
        Assert.Equal("12M", Find<UILabel>("UI Root/Panel-Coin/Sprite-Coin/Label-Coin").text);
        NoErrors();
    }
}
