/*
 * Configures one level icon on the selection screen from PlayerPrefs. A locked level's icon is
 * deactivated. An unlocked one shows a silver star for score 1 and a gold star for scores of 2 or
 * more.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorMngr : MonoBehaviour
{
    public Sprite starArgento;
    public Sprite starOro;
    public int level;
    private string levelName;
    public bool unlocked;
    public int score;
    private Image starImg;


    void Start()
    {
        // The GameObject's name must be an integer such as "3". Any other name makes int.Parse
        // throw and stops the rest of Start.
        level = int.Parse(name);
        levelName = PlayerPrefs.GetString("lvl" + level.ToString() + "_name");
        starImg = transform.Find("Star").GetComponent<Image>();
        score = PlayerPrefs.GetInt("lvl" + level + "_score");
        // Any stored value other than 0 counts as unlocked. A missing key reads as 0, so the level
        // is locked.
        unlocked = PlayerPrefs.GetInt("lvl" + level + "_unlock") == 0 ? false : true;
        if (!unlocked)
        {
            gameObject.SetActive(false);
            return;
        }

        // A score of 0 leaves the Star image's sprite unchanged.
        if (score == 1)
        {
            starImg.sprite = starArgento;
        }
        else if (score >= 2)
        {
            starImg.sprite = starOro;
        }
    }

	
}
