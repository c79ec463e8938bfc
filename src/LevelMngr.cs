/*
 * Tracks the score for the current level and saves progress when the level ends. The score starts
 * at 1, becomes 2 through WallDestroyed, and becomes 3 through AllMexiesReachedFlag only after it
 * is 2. LevelCompleted stores the score if it beats the saved best, unlocks the next level, and
 * updates the highest-level and game-finished keys. Start also labels the level and limits the
 * camera to the ground plane.
 */
using UnityEngine;
using UnityEngine.UI;
using Lvl;

public class LevelMngr : MonoBehaviour
{
    public int level;
    public int initLevelScore;
    public int currentLevelScore;
    private BE.MobileRTSCam _cam;
    private GameObject _plane;
    float borderMultiplier = 1f;

    private void Awake()
    {
        // Read in Awake so level is set before other components' Start methods run.
        level = LevelInfos.currentLevel;
    }

    void Start()
    {
        GameObject.Find("LevelLocation").GetComponent<Text>().text = LevelInfos.currentLevelName;
        GameObject.Find("LevelNumber").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("Level") + " " + LevelInfos.currentLevel;
        SetCameraBorders();
        CheckLevelScoreSoFar();

        currentLevelScore = 1;
    }


    private void SetCameraBorders()
    {
        _plane = GameObject.FindGameObjectWithTag("LargestGroundPlane");
        _cam = GameObject.Find("MobileRTSCam").GetComponent<BE.MobileRTSCam>();
        // The bounds mirror the plane's scale. For example, a localScale.x of 10 gives XMin -10
        // and XMax 10.
        _cam.XMin =  -_plane.transform.localScale.x * borderMultiplier;
        _cam.XMax = _plane.transform.localScale.x * borderMultiplier;
        _cam.ZMin = -_plane.transform.localScale.z * borderMultiplier;
        _cam.ZMax = _plane.transform.localScale.z * borderMultiplier;
    }

    private void CheckLevelScoreSoFar()
    {
        initLevelScore = PlayerPrefs.GetInt("lvl" + level.ToString() + "_score");
    }

    /// <summary>
    /// The return value is the score passed on for display.
    /// </summary>
    public int LevelCompleted()
    {
        CheckIfNewHighscore();
        UnlockNextLevel();
        return currentLevelScore;

    }

    private void CheckIfNewHighscore()
    {
        if (currentLevelScore > initLevelScore)
        {
            PlayerPrefs.SetInt("lvl" + level.ToString() + "_score", currentLevelScore);
        }
    }

    private void UnlockNextLevel()
    {
        int nextLevel = level + 1;
        // Only levels whose unlock key already exists get unlocked, so no key is created past the
        // configured set.
        if (PlayerPrefs.HasKey("lvl" + nextLevel.ToString() + "_unlock"))
        {
            PlayerPrefs.SetInt("lvl" + nextLevel.ToString() + "_unlock", 1);
        }

        // Finishing the level numbered maximumLevel sets gameFinished instead of raising
        // highestLevel.
        if (nextLevel > PlayerPrefs.GetInt("maximumLevel"))
        {
            PlayerPrefs.SetInt("gameFinished",1);
        }
        else
        {
            if (nextLevel > PlayerPrefs.GetInt("highestLevel"))
            {
                PlayerPrefs.SetInt("highestLevel", nextLevel);
            }
        }
    }

    /// <summary>
    /// Sets 2 even if the score is already 3.
    /// </summary>
    public void WallDestroyed()
    {
        currentLevelScore = 2;
    }

    public void AllMexiesReachedFlag()
    {
        if (currentLevelScore == 2)
        {
            currentLevelScore = 3;
        }
    }

}
