/*
 * Checks the main menu's ads, store calls and panels by capturing what the ad and store classes
 * print to the console. Each test opens scene 0 with Scenes.Load first. The PlayerPrefs key
 * UnloackAll lives in memory for the whole run, so it is set only inside Unlocked, and every other
 * check sees the locked state.
 */
using System;
using System.IO;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The scripts share statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {

    // What the stand-ins printed while the action ran.
    static string Printed(Action action) {
        // Console.Out is put back in finally, so a throwing action still leaves later output going
        // to the real console; the result is everything written in between.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    /// <summary>
    /// Resets UnloackAll to 0 in finally, because a failed assertion inside would otherwise leave
    /// every later test unlocked.
    /// </summary>
    static void Unlocked(Action action) {
        PlayerPrefs.SetInt("UnloackAll", 1);
        try {
            action();
        } finally {
            PlayerPrefs.SetInt("UnloackAll", 0);
        }
    }

    [Fact]
    public void MenuOpensAndCachesInterstitialsOnlyWhileLocked() {
        string locked = Printed(() => Scenes.Load(0));
        Assert.Contains("AppLovin: InitializeSdk", locked);
        Assert.Contains("Chartboost: cacheInterstitial Default", locked);
        Assert.Contains("AppLovin: PreloadInterstitial", locked);
        Assert.Contains("Chartboost: cacheMoreApps Default", locked);
        Assert.True(MainMenu.instance.panelMain.activeSelf);
        Assert.False(MainMenu.instance.panelChar.activeSelf);

        // Once unlocked, no line may mention Interstitial at all, while the more-apps cache is
        // still asked for.
        string unlocked = Printed(() => Unlocked(() => Scenes.Load(0)));
        Assert.DoesNotContain("Interstitial", unlocked);
        Assert.Contains("Chartboost: cacheMoreApps Default", unlocked);
    }

    [Fact]
    public void FailedChartboostInterstitialFallsBackToAppLovinWhileLockedAndEnabled() {
        Scenes.Load(0);
        Action fail = () => Chartboost.cacheInterstitial(CBLocation.Default);
        // cacheInterstitial always raises didFailToLoadInterstitial, so calling it directly fakes
        // a failed load. The exact match requires one AppLovin show in answer, not zero and not
        // two.
        string once = "Chartboost: cacheInterstitial Default\nAppLovin: ShowInterstitial\n";
        Assert.Equal(once, Printed(fail));
        Assert.DoesNotContain("ShowInterstitial", Printed(() => Unlocked(fail)));

        // The fallback must stop while the menu script is disabled and come back once it is
        // enabled again.
        MainMenu.instance.enabled = false;
        Assert.DoesNotContain("ShowInterstitial", Printed(fail));
        MainMenu.instance.enabled = true;
        Assert.Equal(once, Printed(fail));

        // After scene 1 loads, a failed load must no longer reach AppLovin.
        Scenes.Load(1);
        Assert.DoesNotContain("ShowInterstitial", Printed(fail));
    }

    [Fact]
    public void PlayShowsCharactersWithLocksOnlyWhileLocked() {
        Scenes.Load(0);
        MainMenu menu = MainMenu.instance;
        menu.OnPlay();
        Assert.False(menu.panelMain.activeSelf);
        Assert.True(menu.panelChar.activeSelf);
        Assert.True(menu.lockParent.activeSelf);
        Unlocked(menu.OnPlay);
        Assert.False(menu.lockParent.activeSelf);
    }

    [Fact]
    public void FreeCharacterPlaysAndOthersGoToTheStoreUntilUnlocked() {
        Scenes.Load(0);
        MainMenu.instance.OnPlay();
        // Picking character 1 while locked must print exactly what OnUnlockAll prints, so the two
        // captures are compared rather than spelling out a product id; the menu is still there a
        // frame later.
        string asked = Printed(() => MainMenu.instance.OnBoySelect(GameObject.Find("1")));
        Engine.Step(Scenes.Frame);
        Assert.Equal(Printed(MainMenu.instance.OnUnlockAll), asked);
        Assert.NotNull(GameObject.Find("MainMenu"));

        // Unlocked, character 2 is stored in BoySelected, and one frame later the level's
        // SoundManager exists.
        Unlocked(() => MainMenu.instance.OnBoySelect(GameObject.Find("2")));
        Engine.Step(Scenes.Frame);
        Assert.Equal(2, PlayerPrefs.GetInt("BoySelected"));
        Assert.NotNull(GameObject.Find("SoundManager"));

        // Character 0 is free, so it loads the level even while locked, and the menu is gone
        // afterwards.
        Scenes.Load(0);
        MainMenu.instance.OnPlay();
        MainMenu.instance.OnBoySelect(GameObject.Find("0"));
        Engine.Step(Scenes.Frame);
        Assert.Equal(0, PlayerPrefs.GetInt("BoySelected"));
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("SoundManager"));
    }

    [Fact]
    public void StoreAnswersUnpaidSoEverythingStaysLocked() {
        Scenes.Load(0);
        MainMenu menu = MainMenu.instance;
        string said = Printed(() => {
            menu.OnUnlockAll();
            menu.OnRestorePurchase();
        });
        // Only the prefix and the unpaid ending are checked, leaving the product id open.
        Assert.Contains("SmartIAP: Purchase ", said);
        Assert.Contains(": not paid", said);
        Assert.Contains("SmartIAP: RestoreCompletedTransactions: nothing to restore", said);
        menu.OnPlay();
        Assert.True(menu.lockParent.activeSelf);
    }

    [Fact]
    public void RateOpensTheMarketAndMoreGamesAsksChartboost() {
        Scenes.Load(0);
        // Only the start of the URL is checked, so the package id after id= can change freely.
        Assert.StartsWith("Application: OpenURL market://details?id=", Printed(MainMenu.instance.OnRate));
        Assert.Equal("Chartboost: showMoreApps Default\n", Printed(MainMenu.instance.OnMoreGames));
    }
}
