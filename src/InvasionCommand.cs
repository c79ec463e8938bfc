/*
 * Runs the toggle button that starts and cancels an invasion. ShowButton makes the button visible
 * and touchable. OnTouch then switches between BeginInvasion and EndInvasion based on the
 * activated flag. BeginInvasion turns the wall pieces into path obstacles, sends the units toward
 * the flag position, and plays the in-progress back animation. EndInvasion undoes each of those
 * steps. Touch input is blocked for a short cooldown after each start, so a start cannot be
 * cancelled by the same burst of taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvasionCommand : MonoBehaviour
{
    public Text _text;
    public Text _gringosScoreText;
    public Text _gringosObjectiveText;
    /// <summary>
    /// Seconds during which touches are ignored after an invasion starts. EndInvasion does not use
    /// this cooldown.
    /// </summary>
    private float cooldownTime = 1.5f;
    public bool invasionPossible;
    public bool touchEnabled;
    public bool activated;
    private MainManager _mainMngr;
    private AmericanFlagManager _flagMngr;
    private WallManager _wall;
    private AudioSource _audio;
    public Animator _mainAnimator;
    public Animator _backAnimator;

    void Start()
    {
        // Both animators stay off until ShowButton or BeginInvasion enables them, so neither
        // animation plays on scene load.
        _mainAnimator.enabled = false;
        _backAnimator.enabled = false;
        _mainMngr= GameObject.FindGameObjectWithTag("Manager").GetComponent<MainManager>();
        _flagMngr = GameObject.FindGameObjectWithTag("Flag").GetComponent<AmericanFlagManager>();
        _wall = GameObject.FindGameObjectWithTag("Manager").GetComponent<WallManager>();
        _audio = GetComponent<AudioSource>();
        _text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("InvasionCommand.Invade");
    }

    public void ShowButton()
    {
        invasionPossible = true;
        _mainAnimator.enabled = true;
        _mainAnimator.Play("InvasionCommand");
        touchEnabled = true;
        activated = false;
    }

    public void HideButton()
    {
        _mainAnimator.Play("Back_InvasionCommand");
    }

    public void OnTouch()
    {
        // Touches are ignored until ShowButton runs, and for cooldownTime seconds after each
        // BeginInvasion.
        if (touchEnabled)
        {
            GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayClick();
            if (activated)
            {
                EndInvasion();
            }
            else
            {
                BeginInvasion();
            }
        }
    }


    private void BeginInvasion()
    {
        activated = true;
        _audio.Play();
        touchEnabled = false;
        // ReenableTouch runs after the cooldown, for example 1.5 seconds later, and sets
        // touchEnabled back to true.
        Invoke("ReenableTouch", cooldownTime);
        _wall.MakePiecesPathObstacles();
        _mainMngr.TellGringosToInvadeMurica(_flagMngr.transform.position);
        _text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("InvasionCommand.Cancel");
        _backAnimator.gameObject.SetActive(true);
        _backAnimator.enabled = true;
        _backAnimator.Play("InvasionCommand_InProgress");

        // For level numbers 6 and below, calls InvasionCalled on every component of this object
        // and its children that has a method with that name. InvasionTrumpetsMngr's handler is one
        // such method.
        if (Lvl.LevelInfos.currentLevel <= 6)
        {
            BroadcastMessage("InvasionCalled");
        }
    }

    /// <summary>
    /// Public, so other code can end an invasion directly. It leaves touchEnabled unchanged.
    /// </summary>
    public void EndInvasion()
    {
        activated = false;
        _wall.MakePiecesNotPathObstacles();
        _mainMngr.TellGringosToStopInvasion();
        _text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("InvasionCommand.Invade");
        // The back animator object is deactivated here. BeginInvasion reactivates it before
        // playing it again.
        _backAnimator.Stop();
        _backAnimator.gameObject.SetActive(false);

        if (Lvl.LevelInfos.currentLevel <= 6)
        {
            BroadcastMessage("InvasionEnded");
        }
    }

    private void ReenableTouch()
    {
        touchEnabled = true;
    }

	
}
