/*
 * Manages the limited supply of luchador units for the level. PrepareForLuchadorSpan arms the next
 * placement if units remain. SpanNewLuchador then consumes one unit, spawns a pooled prefab at the
 * hit point, and wires it to the shared managers. CancelSpan disarms and hides the face and the
 * special-unit indicator. UpdateText runs every frame to show the count, flashing it red for a
 * short time after an attempt is made with none left.
 */
using UnityEngine;
using UnityEngine.UI;
using UltimatePooling;

public class LuchadorMngr : MonoBehaviour
{
    public GameObject _prefab;
    public GameObject _face;
    private AmericanFlagManager _flagManager;
    private WallManager _wallManager;
    private MainManager _gringoManager;
    public AudioSource _luchadorBell;
    public Text _textIndicator;
    public int availableLuchadors;
    public bool nextSpanIsLuchador;
    private GringoIndicatorManager _gringoIndicator;
    private IndicatorsManager _indicatorsMngr;
    public bool noAvailableLuchadors;
    /// <summary>
    /// Half-period of the red flash, so one full white-red-white cycle takes 0.36 seconds.
    /// </summary>
    private float blinkingTime = 0.18f; // seconds
    /// <summary>
    /// Total time the flash lasts after an empty attempt.
    /// </summary>
    private float blinkDuration = 0.8f;  // seconds
    private Color availableLuchadorsColor;
    private string availableLuchadorsHexColor;
    private float timerText;
    private float tPingPong;
    public bool dontShowFace;

    void Start()
    {
        _face = GameObject.Find("UIBuilder").GetComponent<UIBuilderMngr>().luchadorFace;
        _flagManager = GameObject.FindGameObjectWithTag("Flag").GetComponent<AmericanFlagManager>();
        _wallManager = GameObject.FindGameObjectWithTag("Manager").GetComponent<WallManager>();
        _gringoManager = GameObject.FindGameObjectWithTag("Manager").GetComponent<MainManager>();
        _indicatorsMngr = GameObject.FindGameObjectWithTag("Manager").GetComponent<IndicatorsManager>();
        _gringoIndicator = GameObject.Find("GringoIndicator").GetComponent<GringoIndicatorManager>();
        // A missing key reads as 0, so the level then starts with no luchadors.
        availableLuchadors = PlayerPrefs.GetInt("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_availableLuchadors");
        timerText = 0;
        tPingPong = 0;
        noAvailableLuchadors = false;
        availableLuchadorsHexColor = "FFFFFFFF";
        UpdateText();
        
    }

    void Update()
    {
        UpdateText();
    }

    /// <summary>
    /// If a placement is already armed or no units remain, calling this disarms it and plays the
    /// error sound instead. Repeated presses therefore toggle the armed state.
    /// </summary>
    public void PrepareForLuchadorSpan(bool automatic)
    {
        if (!nextSpanIsLuchador && availableLuchadors > 0)
        {
            nextSpanIsLuchador = true;
            _indicatorsMngr.SpecialUnitPrepared(SpecialUnitDialog.SpecialUnitType.luchador);
            if(!dontShowFace) _face.SetActive(true);
            if (Lvl.LevelInfos.currentLevel <= 6)
            {
                BroadcastMessage("LuchadorPrepared");
            }
            GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayClick();
        }
        else
        {
            if (availableLuchadors == 0)
            {
                noAvailableLuchadors = true;
                timerText = 0;
            }
            CancelSpan();
            GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();
        }
    }

    public bool SpanNewLuchador(Vector3 hit)
    {
        // SubLuchador takes one unit here, before the pool spawn. A null spawn still costs a unit
        // and returns false.
        if (nextSpanIsLuchador && SubLuchador())
        {
            // Using the last unit disarms right away, so the next placement attempt goes through
            // the error path.
            if (availableLuchadors == 0)
            {
                CancelSpan();
            }
            _luchadorBell.Play();
            GameObject go = UltimatePool.spawn(_prefab);
            if (go != null)
            {
                _gringoManager.AddMexieToArray(go, hit);

                GringoUpdate gringoUpdate = go.GetComponent<GringoUpdate>();
                gringoUpdate._manager = _gringoManager;
                gringoUpdate._flagManager = _flagManager;
                gringoUpdate._wallManager = _wallManager;
                // Initialize turns the unit to look at this point, so each luchador starts facing (0, 0, 20).
                gringoUpdate.Initialize(hit, new Vector3(0, 0, 20));
                // Luchadors spawned here have wall attacks turned off.
                gringoUpdate.wallAttackEnabled = false;
                

                go.SetActive(true);
                UpdateText();
                return true;
            }
        }
        else
        {
            CancelSpan();
            GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();
            return false;
        }
        // Reached only when the pool returns null, after the unit and the bell have already been
        // used.
        return false;
    }

    public void CancelSpan()
    {
        nextSpanIsLuchador = false;
        _face.SetActive(false);
        _indicatorsMngr.SpecialUnitSpawnedOrCanceled();
    }

    public void AddLuchador()
    {
        availableLuchadors++;
    }

    /// <summary>
    /// Never drops below 0. At 0 it starts the red flash and returns false.
    /// </summary>
    public bool SubLuchador()
    {
        if (availableLuchadors == 0)
        {
            noAvailableLuchadors = true;
            timerText = 0;
            return false;
        }

        availableLuchadors--;
        return true;
    }

    private void UpdateText()
    {
        if (noAvailableLuchadors == true)
        {
            timerText += Time.deltaTime;
            if (timerText <= blinkDuration)
            {
                // PingPong goes 0 to 0.18 and back, and dividing by 0.18 maps it to a 0..1 blend
                // from white to red.
                availableLuchadorsColor = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, blinkingTime) / blinkingTime);
                availableLuchadorsHexColor = ColorUtility.ToHtmlStringRGBA(availableLuchadorsColor);
            }
            else
            {
                timerText = 0; tPingPong = 0;
                noAvailableLuchadors = false;
                availableLuchadorsHexColor = "FFFFFFFF";
            }
        }
        // The text is rebuilt as a rich-text color tag on every call, for example
        // "<color=#FFFFFFFF>3</color>".
        _textIndicator.text = "<color=#" + availableLuchadorsHexColor + ">" + availableLuchadors.ToString() + "</color>";
    }
}
