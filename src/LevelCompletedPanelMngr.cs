/*
 * Drives the end-of-level panel. ShowVictory and ShowDefeat both first call ThingsToDoEverytime,
 * which looks up the shared managers, sets localized labels, and hides the invasion button. They
 * then set the star and description and play an animation and music. The watch-ad path runs as
 * follows. ShowWatchAdDialog reads the level's stored bonus code. ShowAd freezes input and starts
 * the ad. AdFinished unfreezes input, then either saves the bonus to PlayerPrefs and retries the
 * level, or shows the not-watched message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedPanelMngr : MonoBehaviour {

    public Text _topText;
    public Text _topLevelText;
    public Text _descriptionText;
    public Text _mainMenu;
    public Text _retry;
    public Text _nextLevel;
    public Text _watchAdText;
    public Text _yesButtonText;
    public Text _noButtonText;
    public Text _adNotWatchedText;
    public Sprite starOro;
    public Sprite starArgento;
    public GameObject panel;
    public GameObject watchVideoDialog;
    public GameObject backStars;
    public GameObject star;
    public GameObject retryButton;
    public GameObject nextButton;
    public GameObject watchAd;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject bonus;
    public GameObject okButton;
    public GameObject adNotWatched;
    private Animator _animator;
    private LevelMngr levelMngr;
    private MusicManager _musicMngr;
    /// <summary>
    /// Assigned by ShowVictory and ShowDefeat.
    /// </summary>
    private bool levelWon;
    /// <summary>
    /// Once set, later ShowAd calls do nothing, so at most one ad is requested per panel instance.
    /// </summary>
    private bool adDisabled;
    /// <summary>
    /// One-letter bonus code read from "lvl&lt;N&gt;_adBonus". Only "M", "L" and "T" change the
    /// sprite or the saved bonus.
    /// </summary>
    private string adBonus;
    public Image adBonusImg;
    public Sprite adBonusLuchador;
    public Sprite adBonusMexie;
    public Sprite adBonusTacoVan;
    private float showAdsAfter = 3f;

    /// <summary>
    /// ThingsToDoEverytime must run first, because it assigns levelMngr (read in ShowScoreStars)
    /// and _musicMngr (used just after).
    /// </summary>
    public void ShowVictory(int score)
    {
        levelWon = true;
        _topText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.Victory");
        ThingsToDoEverytime();
        ShowScoreStars(score);
        _musicMngr.PlayLevelCompletedMusic();
        _animator.enabled = true;
        _animator.Play("LevelCompletedNoAd");
    }

    public void ShowDefeat()
    {
        levelWon = false;
        _topText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.Defeat");
        ThingsToDoEverytime();
        // A score of 0 shows no star and hides the description.
        ShowScoreStars(0);
        nextButton.SetActive(false);
        _animator.enabled = true;
        _animator.Play("LevelCompletedLost");
        _musicMngr.PlayLevelLostMusic();

    }

    /// <summary>
    /// References are fetched again on every call instead of being cached in Start.
    /// </summary>
    private void ThingsToDoEverytime()
    {
        levelMngr = GameObject.FindGameObjectWithTag("Manager").GetComponent<LevelMngr>();
        _animator = GetComponent<Animator>();
        _animator.enabled = false;
        GameObject.Find("UIBuilder").GetComponent<UIBuilderMngr>().background.SetActive(true);
        GameObject.FindGameObjectWithTag("InvasionCommand").GetComponent<InvasionCommand>().HideButton();
        _musicMngr = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        // -80 is the lowest volume an AudioMixer exposes in decibels, which silences the group
        // controlled by this parameter.
        _musicMngr._mixer.SetFloat("OnPauseSFXVolume", -80f);
        _mainMenu.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu");
        _retry.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Retry");
        _nextLevel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NextLevel");

        _topLevelText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Level") + " " + Lvl.LevelInfos.currentLevel.ToString();
    }

    public void ShowAd()
    {
        if (!adDisabled)
        {
            adDisabled = true;
            FreezeUi();
            // Input stays frozen until AdFinished is called with the result.
            GetComponent<AdvertisementManager>().ShowAds();
        }
    }

    /// <summary>
    /// On a completed ad, the bonus code and the current level are saved to PlayerPrefs and the
    /// level restarts through Retry. An unknown code still records bonusLevel but leaves the
    /// "bonus" key as it was.
    /// </summary>
    public void AdFinished(bool complete)
    {
        UnfreezeUi();

        if (complete)
        {
            watchVideoDialog.SetActive(false);
            switch (adBonus)
            {
                case "M":
                    adBonusImg.sprite = adBonusMexie;
                    PlayerPrefs.SetString("bonus", "M");
                    break;
                case "L":
                    adBonusImg.sprite = adBonusLuchador;
                    PlayerPrefs.SetString("bonus", "L");
                    break;
                case "T":
                    adBonusImg.sprite = adBonusTacoVan;
                    PlayerPrefs.SetString("bonus", "T");
                    break;
            }
            PlayerPrefs.SetInt("bonusLevel", Lvl.LevelInfos.currentLevel);
            retryButton.GetComponent<NextLevelButtonMngr>().Retry();
        }
        else
        {
            watchAd.SetActive(false);
            yesButton.SetActive(false);
            noButton.SetActive(false);
            adNotWatched.SetActive(true);
            okButton.SetActive(true);
            bonus.SetActive(false);
        }
    }

    /// <summary>
    /// Worked cases. Score 1 gives a silver star, with "NoHighscore" if the stored best
    /// (initLevelScore) is above 1 and "Normal" otherwise. Score 2 gives gold and "Highscore".
    /// Score 3 gives gold but falls through to "Normal", because only the value 2 reaches the
    /// Highscore branch.
    /// </summary>
    private void ShowScoreStars(int currentLevelScore)
    {
        backStars.SetActive(true);
        if (currentLevelScore == 1)
        {
            star.SetActive(true);
            star.GetComponent<Image>().sprite = starArgento;
        }
        else if (currentLevelScore >= 2)
        {
            star.SetActive(true);
            star.GetComponent<Image>().sprite = starOro;
        }
        if (currentLevelScore == 0)
        {
            _descriptionText.gameObject.SetActive(false);
        }
        else if (currentLevelScore == 2)
        {
            _descriptionText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.Highscore");
        }
        else if (currentLevelScore < levelMngr.initLevelScore && currentLevelScore == 1)
        {
            _descriptionText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.NoHighscore");
        }
        else
        {
            _descriptionText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.Normal");
        }
    }

    public void ShowWatchAdDialog()
    {
        panel.SetActive(false);

        _watchAdText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.WatchTheAd");
        _yesButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Yes");
        _noButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("No");
        _adNotWatchedText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCompleted.AdNotWatched");

        // The "bonus" key is written here, as soon as the dialog opens, before any ad is watched.
        // AdFinished writes it again.
        adBonus = PlayerPrefs.GetString("lvl" + Lvl.LevelInfos.currentLevel + "_adBonus");
        switch (adBonus)
        {
            case "M":
                adBonusImg.sprite = adBonusMexie;
                PlayerPrefs.SetString("bonus", "M");
                break;
            case "L":
                adBonusImg.sprite = adBonusLuchador;
                PlayerPrefs.SetString("bonus", "L");
                break;
            case "T":
                adBonusImg.sprite = adBonusTacoVan;
                PlayerPrefs.SetString("bonus", "T");
                break;
        }
        watchVideoDialog.SetActive(true);
    }

    /// <summary>
    /// Stops UI raycasts and camera control so the player cannot interact while the ad plays.
    /// UnfreezeUi reverses both.
    /// </summary>
    private void FreezeUi()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<GraphicRaycaster>().enabled = false;
        GameObject.Find("MobileRTSCam").GetComponent<BE.MobileRTSCam>().enabled = false;
    }

    private void UnfreezeUi()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<GraphicRaycaster>().enabled = true;
        GameObject.Find("MobileRTSCam").GetComponent<BE.MobileRTSCam>().enabled = true;
    }

    

}
