/*
 * Covers the panel shown when a level ends: retry, main menu, next and the ad bonus dialog. Lose
 * brings up the defeat panel, and each test starts from that panel or from a won level.
 */
using Lvl;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The completion panel: its three buttons and the watch-an-ad bonus.
public class PanelTests : GameTest
{
    /// <summary>
    /// Kills every present unit. It then keeps sending and killing units at (-10, -10) while the
    /// GringoIndicator still counts some left, at most nine times, so Defeat shows within 1.5
    /// seconds.
    /// </summary>
    void Lose(int level)
    {
        Level(level);
        foreach (var u in Units()) u.Kill();
        for (int i = 0; i < 9 && Get<GringoIndicatorManager>("GringoIndicator").currentGringos > 0; i++) Send(-10, -10).Kill();
        host.Wait(1.5f);
        Assert.Contains("TopText: Defeat", host.Screen());
    }

    [Fact]
    public void TheButtonsRetryGoOnOrLeave()
    {
        Lose(19);
        // Retry sets skipLoadingLevel, so level 19 returns after 0.2 seconds without passing
        // through Loading.
        host.Button("RetryButton", "Retry");
        Assert.True(LevelInfos.skipLoadingLevel);
        host.Wait(0.2f);
        Assert.Equal("LvlScene_19", Engine.sceneName);

        Lose(19);
        host.Button("MainMenuButton", "MainMenu");
        host.Wait(0.1f);
        Assert.Equal("MainMenu", Engine.sceneName);

        // Winning level 19 and pressing Next goes through Loading with currentLevel set to 20
        // before LvlScene_20 loads.
        Level(19);
        SendThroughTheFirstPiece();
        host.Wait(10);
        host.Button("NextButton", "NextLevel");
        host.Wait(0.1f);
        Assert.Equal("Loading", Engine.sceneName);
        Assert.Equal(20, LevelInfos.currentLevel);
        host.Wait(10);
        Assert.Equal("LvlScene_20", Engine.sceneName);
    }

    [Fact]
    public void AnAdThatIsNotWatchedGivesNoBonus()
    {
        Lose(19);
        host.Button("WatchAdButton", "ShowWatchAdDialog");
        Assert.Contains("Bonus: [Bonus unit]", host.Screen());
        // The host logs that YesButton has no AdFinished button instead of calling it.
        Assert.Contains("YesButton has no button for AdFinished.", Logged(() => host.Execute("button YesButton AdFinished true")));
        // While the ad runs, the camera rig is disabled, and a later ShowAd command is logged as
        // getting no response from the screen.
        host.Button("YesButton", "ShowAd");
        Assert.False(GameObject.Find("MobileRTSCam").GetComponent<BE.MobileRTSCam>().enabled);
        host.Button("YesButton", "ShowAd");
        Assert.Contains("The screen does not respond.", Logged(() => host.Execute("button YesButton ShowAd")));
        // With no test result set, one second later the ad counts as not watched. The notice
        // shows, the Yes text is gone, the camera is back on and bonusLevel stays 0.
        host.Wait(1);
        string screen = host.Screen();
        Assert.Contains("AdNotWatched: The ad was not watched, so there is no bonus.", screen);
        Assert.DoesNotContain("YesText", screen);
        Assert.True(GameObject.Find("MobileRTSCam").GetComponent<BE.MobileRTSCam>().enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("bonusLevel"));
    }

    [Fact]
    public void AWatchedAdRetriesTheLevelWithItsBonus()
    {
        Lose(2);
        host.Button("WatchAdButton", "ShowWatchAdDialog");
        // The result is set before ShowAd so that this ad counts as finished.
        Advertisement.SetTestResult(ShowResult.Finished);
        host.Button("YesButton", "ShowAd");
        host.Wait(1);
        // One second later the bonus "L" and bonusLevel 2 are saved. Half a second after that,
        // level 2 reloads with 2 luchadors available and bonusLevel back at 0.
        Assert.Equal("L", PlayerPrefs.GetString("bonus"));
        Assert.Equal(2, PlayerPrefs.GetInt("bonusLevel"));
        host.Wait(0.5f);
        Assert.Equal("LvlScene_2", Engine.sceneName);
        Assert.Equal(2, GameObject.FindGameObjectWithTag("LuchadorManager").GetComponent<LuchadorMngr>().availableLuchadors);
        Assert.Equal(0, PlayerPrefs.GetInt("bonusLevel"));
    }
}
