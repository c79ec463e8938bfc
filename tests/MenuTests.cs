/*
 * Drives the menu scenes through the test host and checks what the player sees and what is saved.
 * Most tests seed PlayerPrefs keys first and then call Restart. Restart saves the prefs and builds
 * a new host on the same save file, so the new session reads the seeded values at start. Checks
 * read the host's screen text, objects found by name through Get, Engine.sceneName and
 * PlayerPrefs.
 */
using System.Globalization;
using System.Linq;
using Lvl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// The screens around the levels: main menu, level picker, loading screen, sound, the end, Escape.
public class MenuTests : GameTest
{
    [Fact]
    public void TheMainMenuSpeaksEnglishEvenWhenTheDeviceDoesNot()
    {
        // The German culture is in force only while Restart runs, so the menu is built under it.
        // The finally block restores the old culture even if start-up throws, so later tests do
        // not run under German.
        var was = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try { Restart(); }
        finally { CultureInfo.CurrentUICulture = was; }
        // The screen is read after the culture is restored, so these English labels must have been
        // set during the German start-up.
        string screen = host.Screen();
        Assert.Contains("PlayText: Play", screen);
        Assert.Contains("LevelSelectText: Select level", screen);
        // The menu clip must already be playing when start-up ends, with no extra wait.
        var music = Get<MusicManager>("MusicManager");
        Assert.True(music._audio.isPlaying);
        Assert.Same(music.menuMusic, music._audio.clip);
    }

    [Fact]
    public void ThePickerShiftsOnlyOverUnlockedLevels()
    {
        // Seed: highest level 3, levels 2 and 4 unlocked, level 3 left locked, and level 1 scored
        // 3.
        PlayerPrefs.SetInt("highestLevel", 3);
        PlayerPrefs.SetInt("lvl2_unlock", 1);
        PlayerPrefs.SetInt("lvl4_unlock", 1);
        PlayerPrefs.SetInt("lvl1_score", 3);
        Restart();
        // Locked level 3 has no badge, and level 1's score of 3 shows a gold star.
        Assert.Null(GameObject.Find("3"));
        Assert.Equal("Gold star", Get<Image>("1/Star").sprite.name);
        var menu = Get<MainMenuMngr>("MenuManager");
        // Three ShiftLevel(true) calls made before the picker opens still leave it on Level 1 once
        // it is shown, with star3 active.
        for (int i = 0; i < 3; i++) menu.ShiftLevel(true);
        host.Button("MenuManager", "ShowLevelSelection");
        host.Wait(1);
        Assert.Contains("LevelNumber: Level 1", host.Screen());
        Assert.True(menu.star3.activeSelf);
        // A drag from x 1000 to x 900 moves the picker to Level 2, where star1 is off.
        host.Execute("press 1000 500");
        host.Execute("move 900 500");
        host.Execute("release");
        Assert.Contains("LevelNumber: Level 2", host.Screen());
        Assert.False(menu.star1.activeSelf);
        // While level 3 is locked, ShiftLevel(false) leaves the label on Level 2. After level 3 is
        // unlocked and the game restarts, the same call on the fresh menu ends on Level 3.
        menu.ShiftLevel(false);
        Assert.Contains("LevelNumber: Level 2", host.Screen());
        PlayerPrefs.SetInt("lvl3_unlock", 1);
        Restart();
        menu = Get<MainMenuMngr>("MenuManager");
        menu.ShiftLevel(false);
        Assert.Equal("Level 3", menu._levelNumber.text);
    }

    [Fact]
    public void PickingABadgeLoadsThatLevelAfterTheQuote()
    {
        PlayerPrefs.SetInt("highestLevel", 2);
        PlayerPrefs.SetInt("lvl2_unlock", 1);
        Restart();
        host.Button("MenuManager", "ShowLevelSelection");
        host.Wait(1);
        // Tap takes the badge's world x and z.
        var badge = GameObject.Find("1").transform.position;
        host.Tap(badge.x, badge.z);
        // After 3.1 seconds the Loading scene is up with level 1 chosen.
        host.Wait(3.1f);
        Assert.Equal("Loading", Engine.sceneName);
        Assert.Equal(1, LevelInfos.currentLevel);
        var quote = Get<Text>("Tweet").text;
        // The reading time is 2 seconds plus 0.18 per word of the shown quote. A 10-word quote
        // gives 3.8 seconds, so the scene must still be Loading at 3.7 and the level must be
        // loaded by 3.9.
        float reading = 2 + 0.18f * quote.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
        host.Wait(reading - 0.1f);
        Assert.Equal("Loading", Engine.sceneName);
        host.Wait(0.2f);
        Assert.Equal("LvlScene_1", Engine.sceneName);
    }

    [Fact]
    public void SoundButtonsAreSavedAndAppliedAtTheNextStart()
    {
        var mixer = Get<MusicManager>("MusicManager")._mixer;
        // The music button with "true" saves music as 0, sets MusicVolume to -80 and sets
        // musicDisabled. The SFX button is pressed twice with "false", and after the second press
        // sfx is saved as 1 with SFXVolume at 0.
        host.Button("MusicButton", "ButtonPressed", "true");
        host.Button("SfxButton", "ButtonPressed", "false");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.True(mixer.GetFloat("MusicVolume", out float v) && v == -80);
        Assert.True(Get<MusicManager>("MusicManager").musicDisabled);
        host.Button("SfxButton", "ButtonPressed", "false");
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
        Assert.True(mixer.GetFloat("SFXVolume", out v) && v == 0);
        // Restart builds a new MusicManager from the save, so the mixer is fetched again. Music
        // stays at -80 and the button shows its off sprite.
        Restart();
        mixer = Get<MusicManager>("MusicManager")._mixer;
        Assert.True(mixer.GetFloat("MusicVolume", out v) && v == -80);
        Assert.Equal("MusicButton off", Get<Image>("MusicButton").overrideSprite.name);
    }

    [Fact]
    public void WinningTheLastLevelShowsTheGameFinishedScreen()
    {
        // Setting both lvl20_minBorderMexies and lvl20_availableMexies to 1 lets the single unit
        // sent through the first piece finish level 20.
        PlayerPrefs.SetInt("lvl20_minBorderMexies", 1);
        PlayerPrefs.SetInt("lvl20_availableMexies", 1);
        PlayerPrefs.SetInt("lvl1_score", 3);
        Level(20);
        SendThroughTheFirstPiece();
        host.Wait(8);
        // Next on level 20 leads to GameFinished, not Loading. It leaves currentLevel at 2 with
        // level 1 scored 3, and highestLevel at 20.
        host.Button("NextButton", "NextLevel");
        host.Wait(0.1f);
        Assert.Equal("GameFinished", Engine.sceneName);
        Assert.Contains("Title: Congratulations!", host.Screen());
        Assert.Equal(2, LevelInfos.currentLevel);
        Assert.Equal(20, PlayerPrefs.GetInt("highestLevel"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Level(3);
        host.Key("Escape");
        Assert.True(host.Quit);
    }
}
