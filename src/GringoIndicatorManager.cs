/*
 * Shows a slider and a coloured counter for how many units the player can still deploy in the
 * current level. When a request finds none left, it blinks the counter between white and red. The
 * maximum is read from PlayerPrefs under a per-level key one frame after Start. A failed SubGringo
 * or MexiesAvailable call sets noAvailableGringos and restarts the timer. UpdateUI, run every
 * frame, reads that flag to drive the blink and then clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GringoIndicatorManager : MonoBehaviour {

    public Text _text;

    IndicatorsManager _indicatorsMngr;

    public bool noAvailableGringos;
    Color availableGringosColor;
    string availableGringosHexColor;
    float timerText;
    float blinkingTime = 0.18f;
    float blinkDuration = 0.8f;
    float tPingPong;

    public int maximumGringos;
    public int currentGringos;

    Slider _slider;

    // Use this for initialization
    void Start() {
        _slider = GetComponent<Slider>();
        timerText = 0f;
        tPingPong = 0f;
        noAvailableGringos = false;
        availableGringosHexColor = "FFFFFFFF";

        _indicatorsMngr = GameObject.FindGameObjectWithTag("Manager").GetComponent<IndicatorsManager>();

        // Delaying the read by one frame's deltaTime means both counts stay at 0 until
        // InitializeValues runs.
        Invoke("InitializeValues", Time.deltaTime);
    }

    void InitializeValues() {
        // PlayerPrefs.GetInt returns 0 when the key is missing, which leaves no units available.
        maximumGringos = PlayerPrefs.GetInt("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_availableMexies");

        currentGringos = maximumGringos;
        _slider.maxValue = maximumGringos;
    }

    // Update is called once per frame
    void Update() {
        UpdateUI();
    }

    public void AddGringo() {
        currentGringos++;
    }

    public bool SubGringo() {
        // Requesting at zero leaves the count unchanged and restarts the blink instead.
        if (currentGringos == 0) {

            noAvailableGringos = true;
            timerText = 0f;
            return false;
        }

        currentGringos--;
        return true;
    }

    void UpdateUI() {
        _slider.value = currentGringos;

        if (noAvailableGringos) {

            timerText += Time.deltaTime;

            if(timerText <= blinkDuration) {

                // PingPong of Time.time runs from 0 up to 0.18 and back, so dividing by
                // blinkingTime gives a 0 to 1 blend; the colour swings from white to red and back
                // every 0.36 s until 0.8 s have passed.
                availableGringosColor = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, blinkingTime) / blinkingTime);

                availableGringosHexColor = ColorUtility.ToHtmlStringRGBA(availableGringosColor);
            }
            else {
                timerText = 0f;
                tPingPong = 0f;
                noAvailableGringos = false;
                availableGringosHexColor = "FFFFFFFF";
            }
        }

        // The hex colour is wrapped in a Unity rich text color tag, which the Text component needs
        // rich text enabled to render.
        _text.text = "<color=#" + availableGringosHexColor + ">" + currentGringos + "</color>";
    }

    public bool MexiesAvailable() {
        if(currentGringos <= 0) {
            noAvailableGringos = true;
            timerText = 0f;
            return false;
        }

        return true;
    }

    public void CancelSpecialUnitSpan() {

        _indicatorsMngr.CancelSpecialUnitSpan();
        GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayClick();
    }

}
