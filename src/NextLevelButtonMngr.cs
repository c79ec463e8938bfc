using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The completion panel's buttons: retry the level, go on to the next one, or back to the menu.
/// </summary>
public class NextLevelButtonMngr : MonoBehaviour
{
    public void Retry()
    {
        Lvl.LevelInfos.skipLoadingLevel = true;
        Leave("Loading");
    }

    public void NextLevel()
    {
        Lvl.LevelInfos.skipLoadingLevel = false;
        if (PlayerPrefs.GetInt("gameFinished") == 1 && Lvl.LevelInfos.currentLevel >= PlayerPrefs.GetInt("maximumLevel"))
        {
            Leave("GameFinished");
            return;
        }
        Lvl.LevelInfos.NextLevel();
        Leave("Loading");
    }

    public void MainMenu()
    {
        Lvl.LevelInfos.skipLoadingLevel = false;
        Leave("MainMenu");
    }

    // The panel muted the level's sounds and a tutorial may have paused time: both come back.
    void Leave(string scene)
    {
        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>()._mixer.SetFloat("OnPauseSFXVolume", 0f);
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
    }
}
