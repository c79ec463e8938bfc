/*
 * Plays tutorial levels by reading the dialog text and pressing OK. Dialog reads the DialogText
 * label, or null when no such object exists. Ok waits 0.7 seconds before pressing. Each test walks
 * one level's steps in order, and a factory tap before level 1's first dialog sends no unit.
 */
using UnityEngine;
using Xunit;

// The tutorial steps, advanced the way a player advances them.
public class TutorialTests : GameTest
{
    /// <summary>
    /// The null-conditional gives null when DialogText is absent, which the level 4 and 6 test
    /// relies on to show no dialog.
    /// </summary>
    string Dialog => GameObject.Find("DialogText")?.GetComponent<UnityEngine.UI.Text>().text;

    void Ok()
    {
        host.Wait(0.7f);
        host.Button("OkButton", "ProceedTutorial");
    }

    [Fact]
    public void LevelOneRunsFromTheFirstDialogToTheCompletionPanel()
    {
        Level(1);
        // A tap before the first dialog sends no unit.
        host.Tap(-10, -15);
        Assert.Empty(Units());
        host.Wait(2);
        Assert.StartsWith("Your people want to cross the border", Dialog);
        Ok();
        Assert.Equal("Tap the factory to send a unit to the wall.", Dialog);
        // Tapping the factory when told moves on to the counter hint. After OK, two more taps make
        // three units.
        host.Tap(-10, -15);
        host.Wait(0.1f);
        Assert.StartsWith("This counter shows", Dialog);
        Ok();
        host.Tap(-10, -15);
        host.Tap(-10, -15);
        Assert.Equal(3, Units().Length);
        // Breaking the first piece shows the Invade prompt, and the command is pressed 3 seconds
        // later.
        Get<WallPieceManager>("WallPiece1").Damage(100);
        host.Wait(0.1f);
        Assert.Equal("The wall is open! Press Invade to send your units to the flag.", Dialog);
        host.Wait(3);
        host.Button("InvasionCommand", "OnTouch");
        host.Wait(0.1f);
        Assert.StartsWith("This bar counts the units", Dialog);
        Ok();
        // Twelve seconds later the completion title shows. OK turns it into the Victory panel with
        // level 2 unlocked.
        host.Wait(12);
        Assert.Contains("Title: Level completed!", host.Screen());
        host.Button("OkButton", "ProceedTutorial");
        Assert.Contains("TopText: Victory!", host.Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("lvl2_unlock"));
    }

    [Fact]
    public void LevelTwoPausesForItsLastHint()
    {
        Level(2);
        host.Wait(2);
        // Three OKs clear the opening dialogs. The taps at x -10 and x 10 then lead, after 1.1
        // seconds, to a pause with timeScale 0 and OnPauseSFXVolume at -80. OK restores both.
        for (int i = 0; i < 3; i++) Ok();
        host.Tap(-10, -15);
        host.Tap(10, -15);
        host.Wait(1.1f);
        Assert.Equal(0, Time.timeScale);
        Get<MusicManager>("MusicManager")._mixer.GetFloat("OnPauseSFXVolume", out float v);
        Assert.Equal(-80, v);
        host.Button("OkButton", "ProceedTutorial");
        Assert.Equal(1, Time.timeScale);
        Get<MusicManager>("MusicManager")._mixer.GetFloat("OnPauseSFXVolume", out v);
        Assert.Equal(0, v);
        // The second spawn does not advance the tutorial once more.
        host.Wait(1.1f);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void LevelThreeShowsTheLevelViewTips()
    {
        Level(3);
        // At 2.1 seconds the Level view tip is up and time is stopped. OK resumes time and removes
        // the tip.
        host.Wait(2.1f);
        Assert.Contains("Title: Level view", host.Screen());
        Assert.Equal(0, Time.timeScale);
        host.Button("OkButton", "ProceedTutorial");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Level view", host.Screen());
    }

    [Fact]
    public void LevelFiveRunsFromTheLuchadorsKillThroughTheTacoVanHints()
    {
        Level(5);
        host.Wait(2.5f);
        // After the luchador indicator is pressed with "false" and the factory is tapped once,
        // Enemy1 is gone within 8 seconds and no taco van manager exists yet.
        host.Button("LuchadorIndicator", "PrepareForLuchadorSpan", "false");
        host.Tap(-10, -15);
        host.Wait(8);
        Assert.Null(GameObject.Find("Enemy1"));
        Assert.Null(GameObject.FindGameObjectWithTag("TacoVanManager"));
        // Five taps half a second apart, then 8 seconds, bring up the taco van dialog.
        for (int i = 0; i < 5; i++) { host.Tap(-10, -15); host.Wait(0.5f); }
        host.Wait(8);
        Assert.Equal("A taco van lures your units to it. Press OK, then tap the taco van button.", Dialog);
        host.Button("OkButton", "ProceedTutorial");
        // The indicator is pressed after that OK. After the next OK, a ground tap at (0, -5) leads
        // 3.1 seconds later to the toggle hint.
        host.Button("TacoVanIndicator", "PrepareForTacoVanSpan", "false");
        Assert.StartsWith("Press OK, then tap open ground", Dialog);
        host.Button("OkButton", "ProceedTutorial");
        host.Tap(0, -5);
        host.Wait(3.1f);
        Assert.Equal("Tap the taco van to switch it on or off. Press OK.", Dialog);
        host.Button("OkButton", "ProceedTutorial");
        // After the last OK, time runs at normal speed and the invasion wins within 10 seconds.
        Assert.Equal(1, Time.timeScale);
        host.Button("InvasionCommand", "OnTouch");
        host.Wait(10);
        Assert.Contains("TopText: Victory!", host.Screen());
    }

    [Fact]
    public void LevelsFourAndSixUnlockEverythingWithoutSteps()
    {
        // After 3 seconds both levels show no dialog, have factory touches enabled, a flag with
        // lockDeactivated off and a luchador manager. Only level 6 has a taco van manager.
        foreach (int level in new[] { 4, 6 })
        {
            Level(level);
            host.Wait(3);
            Assert.Null(Dialog);
            Assert.True(Get<TouchActions>("GringoFactory").touchesEnabled);
            Assert.False(Get<AmericanFlagManager>("Flag").lockDeactivated);
            Assert.NotNull(GameObject.FindGameObjectWithTag("LuchadorManager"));
            Assert.Equal(level == 6, GameObject.FindGameObjectWithTag("TacoVanManager") != null);
        }
    }
}
