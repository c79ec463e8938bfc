/*
 * Checks what the game writes to PlayerPrefs at start and when a level is completed. The first
 * start writes defaults, and values seeded before Restart show which saved keys are kept and which
 * are rewritten.
 */
using Lvl;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void FirstLaunchWritesDefaultsAndARestartKeepsTheSave()
    {
        // A fresh save file gets highestLevel 1, level 1's name and unlock flag, and the game
        // starts at level 1.
        Assert.Equal(1, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal("Brownsville, TX", PlayerPrefs.GetString("lvl1_name"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl1_unlock"));
        Assert.Equal(1, LevelInfos.currentLevel);

        // After the restart the changed name is kept, but lvl4_minBorderMexies is written back to
        // 18, and currentLevel follows highestLevel 3.
        PlayerPrefs.SetInt("highestLevel", 3);
        PlayerPrefs.SetString("lvl1_name", "Home");
        PlayerPrefs.SetInt("lvl4_minBorderMexies", 2);
        Restart();
        Assert.Equal("Home", PlayerPrefs.GetString("lvl1_name"));
        Assert.Equal(18, PlayerPrefs.GetInt("lvl4_minBorderMexies"));
        Assert.Equal(3, LevelInfos.currentLevel);
    }

    [Fact]
    public void AFinishedGameStartsAtTheFirstLevelWithoutGold()
    {
        // With gameFinished set, start-up picks level 2, McAllen, TX, and not highestLevel 20.
        PlayerPrefs.SetInt("gameFinished", 1);
        PlayerPrefs.SetInt("lvl1_score", 2);
        PlayerPrefs.SetInt("lvl2_score", 1);
        PlayerPrefs.SetInt("lvl3_score", 0);
        PlayerPrefs.SetInt("highestLevel", 20);
        PlayerPrefs.SetInt("lvl3_unlock", 1);
        Restart();
        Assert.Equal(2, LevelInfos.currentLevel);
        Assert.Equal("McAllen, TX", LevelInfos.currentLevelName);
        // The picker still reaches the later levels.
        var menu = Get<MainMenuMngr>("MenuManager");
        menu.ShiftLevel(false);
        Assert.Equal("Level 3", menu._levelNumber.text);
    }

    [Fact]
    public void CompletingALevelKeepsTheBestScoreAndUnlocksTheNext()
    {
        // Completing level 7 with no wall broken returns 1, but the saved 2 is kept. Level 8 is
        // unlocked and highestLevel becomes 8.
        PlayerPrefs.SetInt("lvl7_score", 2);
        Level(7);
        var lm = Get<LevelMngr>("Manager");
        Assert.Equal(1, lm.LevelCompleted());
        Assert.Equal(2, PlayerPrefs.GetInt("lvl7_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl8_unlock"));
        Assert.Equal(8, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("gameFinished"));

        // Level 20 with its wall destroyed returns and saves 2 and sets gameFinished, while
        // highestLevel stays 8.
        Level(20);
        lm = Get<LevelMngr>("Manager");
        lm.WallDestroyed();
        Assert.Equal(2, lm.LevelCompleted());
        Assert.Equal(2, PlayerPrefs.GetInt("lvl20_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameFinished"));
        Assert.Equal(8, PlayerPrefs.GetInt("highestLevel"));
    }
}
