/*
 * Holds static data for the current level and keeps the object that owns it alive across scenes.
 * At startup it picks the level to open: the first non-gold level once the game is finished,
 * otherwise the highest unlocked level. It also samples the frame rate every two seconds into a
 * 1–3 performance grade, and handles the Escape/back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lvl
{
    public class LevelInfos : MonoBehaviour
    {
        public static int currentLevel;
        public static string currentLevelName;
        public static bool skipLoadingLevel;
        public static float fps;
        public static int performance;

        private void Awake()
        {
            // The static fields stay valid across scene loads. Any Awake on another instance
            // resets currentLevel again.
            DontDestroyOnLoad(transform.gameObject);
            if (PlayerPrefs.GetInt("gameFinished") == 1)
            {
                SetCurrentLevel(GetHighestLevelNotGold());
            }
            else
            {
                SetCurrentLevel(PlayerPrefs.GetInt("highestLevel"));
            }
            StartCoroutine(SetPerformance());
            performance = 2;
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    // On Android, the back key sends the app to the background instead of
                    // quitting.
                    currentActivity.Call<bool>("moveTaskToBack", true);
                }
                else
                {
                    Application.Quit();
                }

            }
        }

        /// <summary>
        /// Returns the lowest-numbered level whose saved score is below 2. If every level is gold,
        /// or maximumLevel is 0, it returns 1.
        /// </summary>
        public static int GetHighestLevelNotGold()
        {
            int highestNotGold = 1;
            for (int i = 1; i <= PlayerPrefs.GetInt("maximumLevel"); i++)
            {
                if (PlayerPrefs.GetInt("lvl" + i.ToString() + "_score") < 2)
                {
                    highestNotGold = i;
                    break;
                }
            }
            return highestNotGold;
        }

        public static void SetCurrentLevel(int lvl)
        {
            currentLevel = lvl;
            currentLevelName = PlayerPrefs.GetString("lvl" + currentLevel.ToString() + "_name");
        }

        public static void NextLevel()
        {
            currentLevel++;
            currentLevelName = PlayerPrefs.GetString("lvl" + currentLevel.ToString() + "_name");
        }

        IEnumerator SetPerformance()
        {
            while (true)
            {
                fps = 1 / Time.deltaTime;
                // Worked values: 75 fps gives 1, exactly 60 or 45 gives 2, and 25 gives 3.
                performance = fps > 60f ? 1 : fps > 30f ? 2 : 3;
                yield return new WaitForSeconds(2.0f);
            }
        }

    }
}
