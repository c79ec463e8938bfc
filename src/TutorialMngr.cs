/*
 * Drives a step-by-step tutorial overlay for each level. Start looks up scene objects, locks
 * gringo factory touches and the flag, and hides the indicators, then polls LevelMngr until a
 * non-zero level appears and schedules that level's first step. Each step is a private method
 * named ShowTut_Lvl{level}_{phase}, reached by string Invoke; ProceedTutorial raises the phase,
 * and game-event callbacks such as GringoSpawned call it only when level and tutorialPhase match
 * one specific step. Several steps freeze the game through Time.timeScale and an audio mixer
 * parameter, and a later step unfreezes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;

public class TutorialMngr : MonoBehaviour
{   
    public Text _text;
    public GameObject _okButton;
    public GameObject _hand;
    public GameObject _face;
    public GameObject _dialog;
    public GameObject _background;
    public GameObject _firstLevelCompleted;
    public Text _FCL_TextTitle;
    public Text _FLC_Text1;
    public Text _FLC_Text2;
    public GameObject _levelViewTip;
    public Text _LVT_TextTitle;
    public Text _LVT_Text1;
    public Text _LVT_Text2;
    public Text _LVT_Text3;
    

    private GameObject _gringoFactory;
    private GameObject _americanFlag;
    private GameObject _manager;
    private GameObject _luchadorMngr;
    private GameObject _usaIndicator;
    private GameObject _tacoVanMngr;
    private GringoIndicatorManager _gringoIndicator;
    private GameObject _invasionCommand;
    /// <summary>
    /// Read from LevelMngr in ShowFirstTut; while it reads 0, ShowFirstTut reschedules itself every
    /// 0.1 s.
    /// </summary>
    private int level;

   
    /// <summary>
    /// Step index within the level: raised by one in ProceedTutorial or set directly by
    /// JumpToTutorial, and joined with level to build the step method name.
    /// </summary>
    private int tutorialPhase;
    /// <summary>
    /// Seconds between the level becoming known and its first step.
    /// </summary>
    private float tutShowTime = 2;

    
    

    // Use this for initialization
    void Start()
    {
        _manager = GameObject.Find("Manager");
        _gringoIndicator = GameObject.Find("GringoIndicator").GetComponent<GringoIndicatorManager>();
        _gringoFactory = GameObject.FindGameObjectWithTag("GringoFactory");
        _americanFlag = GameObject.FindGameObjectWithTag("Flag");
        _invasionCommand = GameObject.FindGameObjectWithTag("InvasionCommand");
        _usaIndicator = GameObject.Find("UsaIndicator");
        DisableGringos();
        DisableFlag();

        // The null check lets scenes without a LuchadorManager-tagged object skip the indicator;
        // otherwise _luchadorMngr stays unassigned.
        if (GameObject.FindGameObjectWithTag("LuchadorManager") != null)
        {
            _luchadorMngr = GameObject.FindGameObjectWithTag("LuchadorManager");
            // Hiding is deferred through Invoke by about one frame's delta, so it runs after Start
            // returns rather than immediately.
            Invoke("HideLuchadorIndicator", Time.deltaTime);
        }

        if (GameObject.FindGameObjectWithTag("TacoVanManager") != null)
        {
            _tacoVanMngr = GameObject.FindGameObjectWithTag("TacoVanManager");
            Invoke("HideTacoVanIndicator", Time.deltaTime);
        }

        HideEverything();
        // ShowFirstTut also starts on a later frame and then keeps rescheduling itself while the
        // level reads 0.
        Invoke("ShowFirstTut", Time.deltaTime);

        
    }

    private void ShowFirstTut()
    {
        level = GameObject.FindGameObjectWithTag("Manager").GetComponent<LevelMngr>().level;

        // Example: at level 3 the gringos and flag unlock, the luchador indicator shows, and
        // ShowTut_Lvl3_0 runs 2 s later with the default tutShowTime.
        if (level == 0)
        {
            Invoke("ShowFirstTut", 0.1f);
            return;
        }
        else if (level == 1)
        {
            Invoke("ShowTut_Lvl1_0", tutShowTime);

        }
        else if (level == 2)
        {
            ShowLuchadorIndicator();
            Invoke("ShowTut_Lvl2_0", tutShowTime);
        }
        else if (level == 3)
        {
            EnableGringos();
            EnableFlag();
            ShowLuchadorIndicator();
            Invoke("ShowTut_Lvl3_0", tutShowTime);
        }
        else if (level == 4)
        {
            EnableGringos();
            EnableFlag();
            ShowLuchadorIndicator();
            
        }
        else if (level == 5)
        {
            EnableGringos();
            EnableFlag();
            ShowLuchadorIndicator();
            Invoke("ShowTut_Lvl5_0", tutShowTime);
        }
        else
        {
            // Any other level, above 5 or below 0, unlocks everything, including the taco van
            // indicator, and runs no step.
            EnableGringos();
            EnableFlag();
            ShowLuchadorIndicator();
            ShowTacoVanIndicator();
            // Tutorial not dependant on level.
        }

        // Zero offsets make this RectTransform's edges sit exactly on its anchors.
        this.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        this.GetComponent<RectTransform>().offsetMax = Vector2.zero;
    }

    // Disable gringo production and touch
    private void DisableGringos()
    {
        GameObject[] factories = GameObject.FindGameObjectsWithTag("GringoFactory");

        // Every object tagged GringoFactory must carry a TouchActions component.
        foreach (GameObject g in factories)
        {
            g.GetComponent<TouchActions>().touchesEnabled = false;
        }
    }

    // Shows how to spawn gringos
    private void EnableGringos()
    {
        GameObject[] factories = GameObject.FindGameObjectsWithTag("GringoFactory");

        foreach (GameObject g in factories)
        {
            g.GetComponent<TouchActions>().touchesEnabled = true;
        }
    }

    // Prevents flag from raising and from being destroyed
    private void DisableFlag()
    {
        // Requires the object found by the Flag tag in Start to carry an AmericanFlagManager.
        _americanFlag.GetComponent<AmericanFlagManager>().lockDeactivated = true;
    }

    // Shows how to enable flag through eliminating gringos
    private void EnableFlag()
    {
        _americanFlag.GetComponent<AmericanFlagManager>().lockDeactivated = false;
    }

    // Show _okButton
    private void ShowOkButton()
    {
        // The button appears 0.6 s later. Steps that also pause the game call ActuallyShowOkButton
        // directly instead, because Invoke delays run on scaled time and would not fire while
        // timeScale is 0.
        Invoke("ActuallyShowOkButton", 0.6f);
    }

    private void ActuallyShowOkButton()
    {
        _okButton.SetActive(true);
    }

    private void HideOkButton()
    {
        _okButton.SetActive(false);
    }

    // Only called at appropriate level
    private void ShowLuchadorIndicator()
    {
        // Requires a LuchadorManager-tagged object in the scene, because _luchadorMngr is only
        // assigned in Start when one is found.
        _luchadorMngr.SetActive(true);
    }

    private void HideLuchadorIndicator()
    {
        _luchadorMngr.SetActive(false);
    }

    // Only called at appropriate level
    private void ShowTacoVanIndicator()
    {
        // Requires a TacoVanManager-tagged object in the scene, because _tacoVanMngr is only
        // assigned in Start when one is found.
        _tacoVanMngr.SetActive(true);
    }

    private void HideTacoVanIndicator()
    {
        _tacoVanMngr.SetActive(false);
    }

    // Shows a hand to point gameobject in UI
    private void ShowHand(GameObject obj)
    {
        _hand.GetComponent<TutorialHandMngr>().IndicateThis(obj);
        _hand.SetActive(true);
    }

    // Shows a hand to point vector2 coordinate in UI.
    private void ShowHand(Vector2 point, bool pointUp)
    {
        _hand.SetActive(true);
        _hand.GetComponent<TutorialHandMngr>().IndicateThisUI(point, pointUp);
    }

    // Shows a hand to point a UI element and follow it, it needs flipping since direction of motion
    // is variable for spawn buttons.
    private void ShowHandFollowUi(GameObject target, bool pointUp, bool flipVertical)
    {
        _hand.SetActive(true);
        _hand.GetComponent<TutorialHandMngr>().FollowUI(target, pointUp, flipVertical);
    }

    private void HideHand()
    {
        _hand.SetActive(false);
    }

    // Called on _okButton and visibility is set to false then invokes respective tutorial step
    public void ProceedTutorial()
    {
        // Example: on level 1 at phase 3, this makes phase 4 and invokes ShowTut_Lvl1_4 with no
        // delay.
        tutorialPhase++;
        Invoke("ShowTut_Lvl" + level.ToString() + "_" + tutorialPhase.ToString(), 0);
        HideOkButton();
    }

    // Useful tool for debug to jump to specific point on tutorial.
    public void JumpToTutorial(int phase)
    {
        // Sets the phase instead of incrementing it; for example, JumpToTutorial(4) on level 2
        // invokes ShowTut_Lvl2_4.
        tutorialPhase = phase;
        Invoke("ShowTut_Lvl" + level.ToString() + "_" + tutorialPhase.ToString(), 0);
        HideOkButton();
    }

    private void PauseTheGame()
    {
        // Sets the OnPauseSFXVolume mixer parameter to -80 while the game is frozen;
        // UnpauseTheGame puts it back to 0.
        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>()._mixer.SetFloat("OnPauseSFXVolume", -80f);
        // A timeScale of 0 also holds back scaled Invoke delays, including the delayed
        // ProceedTutorial calls in the event callbacks.
        Time.timeScale = 0;
    }

    private void UnpauseTheGame()
    {
        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>()._mixer.SetFloat("OnPauseSFXVolume", 0f);
        Time.timeScale = 1;
    }
    
    private void HideEverything()
    {
        _face.SetActive(false);
        _dialog.SetActive(false);
        _okButton.SetActive(false);
        _background.SetActive(false);
    }

    // Blend everything to black and show first level complete page and explanation.
    private void ShowStarsExplanation()
    {
        _invasionCommand.GetComponent<InvasionCommand>().HideButton();
        _background.SetActive(true);
        _FCL_TextTitle.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.5.Title");
        _FLC_Text1.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.5.1");
        _FLC_Text2.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.5.2");
        _firstLevelCompleted.SetActive(true);
    }

    // Blend everything to black and show explanation about level view
    private void ShowLevelViewTips()
    {
        _background.SetActive(true);
        _LVT_TextTitle.text = LanguageManager.Instance.GetTextValue("TutorialLvl3.1.Title");
        _LVT_Text1.text = LanguageManager.Instance.GetTextValue("TutorialLvl3.1.1");
        _LVT_Text2.text = LanguageManager.Instance.GetTextValue("TutorialLvl3.1.2");
        _LVT_Text3.text = LanguageManager.Instance.GetTextValue("TutorialLvl3.1.3");

        _levelViewTip.SetActive(true);
    }

    // Same as LevelCompleted on mainmngr but with a better transition back to menu.
    private void ShowLevelCompleted()
    {
        // Clears the dialog overlay before handing control to MainManager.LevelCompleted.
        HideEverything();
        _manager.GetComponent<MainManager>().LevelCompleted();
    }


    // Tutorial script

    // Tutorial level 1
    private void ShowTut_Lvl1_0()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.0");
        _face.SetActive(true);
        _dialog.SetActive(true);
        ShowOkButton();
        _background.SetActive(true);
    }

    /// <summary>
    /// After this step, level 1 waits at phase 1 until GringoSpawned advances it.
    /// </summary>
    private void ShowTut_Lvl1_1()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.1");
        EnableGringos();
        ShowHand(_gringoFactory);
        _background.SetActive(false);
    }

    private void ShowTut_Lvl1_2()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.2");
        ShowHand(_gringoIndicator.gameObject.GetComponent<RectTransform>().localPosition, true);
        // Factory touches stay locked until phase 3 enables them again.
        DisableGringos();
        ShowOkButton();
        _background.SetActive(true);


    }

    /// <summary>
    /// Phase 3 waits for WallPieceDestroyed to move on to phase 4.
    /// </summary>
    private void ShowTut_Lvl1_3()
    {
        _background.SetActive(false);
        EnableGringos();
        HideEverything();
        HideHand();

        
    }

    /// <summary>
    /// In phase 4, InvasionCalled advances the tutorial.
    /// </summary>
    private void ShowTut_Lvl1_4()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.3");
        EnableFlag();
        ShowOkButton();
        ShowHandFollowUi(GameObject.Find("InvasionCommand"), false, true);
        _face.SetActive(true);
        _dialog.SetActive(true);
        
        _background.SetActive(true);
    }

    private void ShowTut_Lvl1_5()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl1.4");
        
        HideHand();
        ShowHandFollowUi(_usaIndicator.gameObject, true, false);
        
        
        ShowOkButton();
        
    }

    /// <summary>
    /// Phase 6 leaves the player to finish the level; LevelIsCompleted then moves on to phase 7
    /// instead of ending the level.
    /// </summary>
    private void ShowTut_Lvl1_6()
    {
        HideEverything();
        HideHand();
        // Now do try to beat level.
    }

    // Shows info about stars
    private void ShowTut_Lvl1_7()
    {
        ShowStarsExplanation();
    }

    // Completes level. Do not worry about showing level completion message, Is doing it already by calling MainMngr.LevelCompleted()
    private void ShowTut_Lvl1_8()
    {
        _firstLevelCompleted.SetActive(false);
        ShowLevelCompleted();
       
    }

    // Tutorial level two
    private void ShowTut_Lvl2_0()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl2.0");
        _face.SetActive(true);
        _dialog.SetActive(true);
        _background.SetActive(true);
        // If several objects carry the Enemy tag, any one of them may be the one returned.
        ShowHand(GameObject.FindGameObjectWithTag("Enemy"));
        ShowOkButton();
    }

    private void ShowTut_Lvl2_1()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl2.1");
        EnableGringos();
        // Requires _luchadorMngr to carry a RectTransform; the hand points at its local position.
        ShowHand(_luchadorMngr.gameObject.GetComponent<RectTransform>().localPosition, true);
        ShowOkButton();
    }

    private void ShowTut_Lvl2_2()
    {
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl2.2");
        ShowOkButton();
    }

    /// <summary>
    /// Phase 3 of level 2 waits for a gringo or luchador spawn; the first one advances it one
    /// second later.
    /// </summary>
    private void ShowTut_Lvl2_3()
    {
        HideHand();
        EnableFlag();
        EnableGringos();
        HideEverything();
    }

    private void ShowTut_Lvl2_4()
    {
        _face.SetActive(true);
        _dialog.SetActive(true);
        DisableGringos();
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl2.3");
        
        ActuallyShowOkButton();
        // The game stays frozen until the OK button leads to phase 5, which unfreezes it.
        PauseTheGame();
        

    }

    private void ShowTut_Lvl2_5()
    {
        UnpauseTheGame();
        EnableGringos();
        HideEverything();
    }

    /// <summary>
    /// Gringos stay locked and the game stays frozen until phase 1 restores both.
    /// </summary>
    private void ShowTut_Lvl3_0()
    {
        DisableGringos();
        PauseTheGame();
        ShowLevelViewTips();
    }

    private void ShowTut_Lvl3_1()
    {
        HideEverything();
        _levelViewTip.SetActive(false);
        UnpauseTheGame();
        EnableGringos();
    }

    /// <summary>
    /// Does nothing itself; EnemyKilled moves level 5 to phase 1, which also does nothing and waits
    /// for InvasionPossible.
    /// </summary>
    private void ShowTut_Lvl5_0()
    {
        
    }

    private void ShowTut_Lvl5_1()
    {
        
    }

    /// <summary>
    /// Reached through InvasionPossible; TacoVanPrepared then moves phase 3 on to phase 4.
    /// </summary>
    private void ShowTut_Lvl5_2()
    {
        _face.SetActive(true);
        _dialog.SetActive(true);
        _background.SetActive(true);
        ShowTacoVanIndicator();
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl4.1");
        ActuallyShowOkButton();
        ShowHand(_tacoVanMngr.gameObject.GetComponent<RectTransform>().localPosition, true);
        PauseTheGame();
    }

    private void ShowTut_Lvl5_3()
    {
        UnpauseTheGame();
        HideHand();
        _background.SetActive(false);
        _face.SetActive(false);
        _dialog.SetActive(false);
    }

    private void ShowTut_Lvl5_4()
    {
        _face.SetActive(true);
        _dialog.SetActive(true);
        _background.SetActive(true);
        // Looks the target up by name on each call, so an object with exactly that name must exist
        // in the scene.
        ShowHand(GameObject.Find("IndicareQuiPerBus"));
        _tacoVanMngr.GetComponent<TacoVanMngr>().HideOrShowFace(false);
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl4.2");
        // Stays true while the game is frozen on this step; phase 5 clears it.
        _tacoVanMngr.GetComponent<TacoVanMngr>().disabled = true;
        ActuallyShowOkButton();
        PauseTheGame();
        
    }

    /// <summary>
    /// TacoVanSpawned in this phase schedules phase 6 three seconds of scaled time later.
    /// </summary>
    private void ShowTut_Lvl5_5()
    {
        UnpauseTheGame();
        _background.SetActive(false);
        _face.SetActive(false);
        _dialog.SetActive(false);
        HideHand();
        _tacoVanMngr.GetComponent<TacoVanMngr>().HideOrShowFace(true);
        _tacoVanMngr.GetComponent<TacoVanMngr>().disabled = false;
        EnableFlag();
    }

    private void ShowTut_Lvl5_6()
    {
        _background.SetActive(true);
        _face.SetActive(true);
        _dialog.SetActive(true);
        ActuallyShowOkButton();
        _text.text = LanguageManager.Instance.GetTextValue("TutorialLvl4.3");
        PauseTheGame();

    }

    private void ShowTut_Lvl5_7()
    {
        _background.SetActive(false);
        _face.SetActive(false);
        _dialog.SetActive(false);
        EnableFlag();
        HideHand();
        UnpauseTheGame();
        
    }

    // Everytime a gringo is spawned from the Gringo Factory in the scene.
    public void GringoSpawned()
    {

        // Level 1 advances at once. Level 2 advances one second later, and the IsInvoking check
        // means two spawns 0.3 s apart schedule ProceedTutorial only once, taking phase 3 to 4.
        if (level == 1 && tutorialPhase == 1)
        {
            ProceedTutorial();
        }
        else if (level == 2 && tutorialPhase == 3 && !IsInvoking("ProceedTutorial"))
        {
            Invoke("ProceedTutorial", 1);
        }
    }

    public void InvasionPossible()
    {
        if (level == 5 && tutorialPhase == 1)
        {
            ProceedTutorial();
        }
    }

    public void InvasionCalled()
    {
        if (level == 1 && tutorialPhase == 4)
        {
            ProceedTutorial();
        }
    }

    public void GringoReachedFlag()
    {

    }

    public void InvasionEnded()
    {

    }

    public void WallPieceDestroyed()
    {
        if (level == 1 && tutorialPhase == 3)
        {
            ProceedTutorial();
        }
    }

    public void LuchadorPrepared()
    {

    }

    public void LuchadorSpawned()
    {
        // Shares the level 2, phase 3 guard with GringoSpawned, so whichever spawn comes first
        // schedules the single advance.
        if (level == 2 && tutorialPhase == 3 && !IsInvoking("ProceedTutorial"))
        {
            Invoke("ProceedTutorial", 1);
            print("luchador spawned");
        }
    }

    public void TacoVanPrepared()
    {
        if (level == 5 && tutorialPhase == 3)
        {
            ProceedTutorial();
        }
    }

    public void TacoVanSpawned()
    {
        if (level == 5 && tutorialPhase == 5)
        {
            Invoke("ProceedTutorial", 3);
        }
    }

    public void LevelIsCompleted()
    {
        // Only level 1 at phase 6 diverts into the stars page (phase 7, then phase 8, which ends
        // the level itself); every other case ends the level at once.
        if (level == 1 && tutorialPhase == 6)
        {
            ProceedTutorial();
        }
        else
        {
            ShowLevelCompleted();
        }
    }

    public void EnemyKilled()
    {
        // Level 5 starts at phase 0, so the first kill there moves it to phase 1.
        if (level == 5 && tutorialPhase == 0)
        {
            ProceedTutorial();
        }
    }
}
