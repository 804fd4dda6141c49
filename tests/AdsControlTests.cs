// AdsControl's jobs as the player runs them, on a 1024x768 screen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsControlTests
{
    readonly StringWriter output = new();
    readonly AdsControl ads;

    public AdsControlTests()
    {
        // The scene list, Instance and PlayerPrefs are static and outlive each test, so the last
        // instance is removed and saved keys cleared before a fresh load.
        MonoBehaviour.Destroy(AdsControl.Instance);
        PlayerPrefs.DeleteAll();
        Screen.width = 1024;
        Screen.height = 768;
        // Every stub prints through Console, so redirecting it lets each test read what AdsControl
        // did as text.
        Console.SetOut(output);
        ads = MonoBehaviour.Load<AdsControl>();
        ads.gameover = ads.showoffer = true;
        // Drops what loading printed, such as the userrated key saved on load, so each test sees
        // only its own lines.
        Lines();
    }

    // Printed since last asked, less the offer's drawing.
    string[] Lines()
    {
        string[] lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        output.GetStringBuilder().Clear();
        return Array.FindAll(lines, line => !line.StartsWith("DrawTexture"));
    }

    string[] Tap(int x, int y)
    {
        ads.Tap(x, y);
        return Lines();
    }

    string[] Send(string message)
    {
        ads.SendMessage(message);
        return Lines();
    }

    [Fact]
    public void DuplicateDestroysItselfAndTheFirstStaysInstance()
    {
        MonoBehaviour.Load<AdsControl>();
        Assert.Same(ads, AdsControl.Instance);
        // Single also proves the duplicate took itself out of the scene, not just that Instance
        // was left alone.
        Assert.Same(ads, Assert.Single(MonoBehaviour.FindObjectsOfType(typeof(AdsControl))));
    }

    [Fact]
    public void StartReadsUserratedAndSavesZeroWhereUnsaved()
    {
        Assert.False(ads.userrated);
        Assert.True(PlayerPrefs.HasKey("userrated"));
        MonoBehaviour.Destroy(ads);
        PlayerPrefs.SetInt("userrated", 1);
        Assert.True(MonoBehaviour.Load<AdsControl>().userrated);
    }

    [Fact]
    public void ShowAdsShowsHeyzapAndEitherChartboostOrAdBuddiz()
    {
        var shown = new SortedSet<string>();
        // The pick between Chartboost and AdBuddiz is random, so fifty calls are run and the
        // distinct outputs, kept sorted, must be exactly these two.
        for (int i = 0; i < 50; i++) shown.Add(string.Join("; ", Send("showAds")));
        Assert.Equal(new[] { "Heyzap interstitial; AdBuddiz ad", "Heyzap interstitial; Chartboost interstitial None" }, shown);
    }

    [Fact]
    public void FixedUpdateShowsAdsOncePerDisplayadsRequest()
    {
        Assert.Empty(Send("FixedUpdate"));
        PlayerPrefs.SetInt("displayads", 1);
        ads.SendMessage("FixedUpdate");
        // The list runs from the displayads 1 print through both FixedUpdate calls: index 0 is
        // that print, index 4 goes unchecked, and six lines in all leave no room for a second
        // round of ads.
        string[] lines = Send("FixedUpdate");
        Assert.Equal(new[] { "PlayerPrefs destroycontrol 1", "InMobi banner destroyed", "Heyzap interstitial" }, lines[1..4]);
        Assert.Equal(new[] { "PlayerPrefs displayads 0" }, lines[5..]);
    }

    [Fact]
    public void OfferIsDrawnScaledAtGameOverAndLeavesTheMatrix()
    {
        ads.gameover = false;
        // A default matrix has zero scale, so finding it unchanged afterwards shows OnGUI puts
        // back the matrix it found.
        Matrix4x4 found = GUI.matrix = default;
        ads.Tap(856, 444);
        ads.gameover = true;
        ads.Tap(773, 369);
        // The whole output of both taps must be this one scaled rectangle, so the tap before game
        // over drew and pressed nothing.
        Assert.Equal("DrawTexture Rect { x = -5, y = -5, width = 1040.5, height = 779 }", output.ToString().Trim());
        Assert.Equal(found, GUI.matrix);
        Assert.Equal("PlayerPrefs userrated 1", Tap(937, 518)[0]);
    }

    [Fact]
    public void RateUsAndShareUsSaveUserratedAndOpenTheAddress()
    {
        foreach ((int x, int y) in new[] { (856, 444), (364, 460) })
            Assert.Equal(new[] { "PlayerPrefs userrated 1", "OpenURL " }, Tap(x, y));
    }

    [Fact]
    public void HealthShowsInMobiWhereAnAdIsAvailableElseOpensTheAddress()
    {
        Assert.Equal(new[] { "PlayerPrefs powerupgradedone 1", "OpenURL " }, Tap(134, 460));
        ads.adavaialble = true;
        Assert.Equal(new[] { "InMobi interstitial", "PlayerPrefs upgradepower 1" }, Tap(134, 460));
    }

    [Fact]
    public void BackHidesTheOfferAndCongratulatesForTwoSecondsAfterAReward()
    {
        Assert.Empty(Tap(60, 700));
        Assert.False(ads.showoffer);
        PlayerPrefs.SetInt("userrated", 1);
        ads.showoffer = true;
        ads.Tap(60, 700);
        // Stub time moves only through Wait, so the label is checked one second after the tap and
        // must be gone after two.
        MonoBehaviour.Wait(1);
        Lines();
        Assert.Equal("Label Congratulations", Assert.Single(Send("OnGUI")));
        MonoBehaviour.Wait(1);
        Assert.Empty(Send("OnGUI"));
    }

    [Fact]
    public void ShowVideoRewardsOnlyAVideoWatchedThrough()
    {
        Assert.Equal(new[] { "Leadbolt video" }, Tap(604, 462));
        // The delegate must be assigned by now, or this call throws; a false result must leave no
        // reward saved.
        AppTrackerAndroid.onMediaFinishedEvent(false);
        Assert.False(PlayerPrefs.HasKey("powerupgradedone"));
        AppTrackerAndroid.onMediaFinishedEvent(true);
        ads.Tap(60, 700);
        Assert.Equal("Label Congratulations", Lines()[^1]);
        Assert.Equal(3, PlayerPrefs.GetInt("powerupgradedone"));
    }
}
