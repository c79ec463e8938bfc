/*
 * Shows the level name and number for displayDuration seconds, then fades both texts and a black
 * backdrop over fadeDuration seconds. When the fade is complete, it deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLocationMngr : MonoBehaviour
{
    private float timer;
    private float fadeTimer;
    Color transparentColor = new Color(1, 1, 1, 0);
    Color textColor;
    Color backdropColor = Color.black;
    public float displayDuration;
    public float fadeDuration;

    public Text levelName;
    public Text levelText;

    void Start()
    {
        levelName.enabled = true;
        levelText.enabled = true;
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > displayDuration)
        {
            fadeTimer += Time.deltaTime;
            // Color.Lerp clamps its factor to 0..1. For example, with fadeDuration 2 and one
            // second into the fade, alpha is 0.5 and the backdrop alpha is 0.15.
            textColor = Color.Lerp(Color.white, transparentColor, fadeTimer / fadeDuration);
            levelName.color = textColor;
            levelText.color = textColor;
            backdropColor.a = textColor.a * 0.3f;
            GetComponent<Image>().color = backdropColor;
        }
        // Alpha reaches exactly 0 only once fadeTimer is at least fadeDuration, because of the
        // clamp.
        if (levelName.color.a == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
