/*
 * Runs the main menu: localised texts, the level picker, and the move into play. Start reads the
 * highest reached level and the stored current level, fills in the picker, and starts the menu
 * music. The picker moves a hand marker onto the GameObject named after the selected level number.
 * Moving right needs that next level's unlock flag. Starting play loads the "Loading" scene
 * asynchronously with activation held back. Update then ramps the bloom over `duration` seconds
 * and activates the scene once the ramp is done and loading has reached 0.9.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class MainMenuMngr : MonoBehaviour 
{
	public BloomOptimized _bloom;
	private GameObject _mainMenuPanel;
	private GameObject _gameBanner;
	public GameObject _levelSelectionUI;
	private GameObject _levelSelectionName;
	public GameObject _handSelection;
	public Text _levelName;
	public Text _levelNumber;
	public GameObject star1, star2, star3;
	public AudioSource _audio;
	public AudioSource _levelSelectionScroll;
	public AudioSource _eagleAudio;
	public GameObject _eagle;
	public Text _startButtonTxt, _levelSelectTxt, _levelSelectBanner1, _levelSelectBanner2;
	private GameObject[] levelIndicators;
	private List<LevelIndicatorMngr> _levelIndicators = new List<LevelIndicatorMngr>();
	private LevelSelectionSwipe _swipe;
	private int selectedLevel;
	private int highestLevel;

	private Vector3 notSelectedLevelScale = new Vector3(1.3f, 1.3f, 1.3f);
	private Vector3 selectedLevelScale = new Vector3(1.9f, 1.9f, 1.9f);

	public Transform selectedLevelTransform;
	public bool levelSelection;

	/// <summary>
	/// Sets both the length of the bloom ramp and the minimum time before the loaded scene may
	/// activate. It also gives the level-selection delay, 3 × 0.22 = 0.66 seconds.
	/// </summary>
	private float duration = 3f;
	private float timer;
	private bool started;
	private AsyncOperation sceneLoading;

	private void Start()
	{
		// Restores normal time, so the deltaTime-driven timer in Update advances.
		Time.timeScale = 1f;
		// The screen never dims while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The picker starts on the stored current level and can scroll up to the highest level
		// reached.
		highestLevel = PlayerPrefs.GetInt("highestLevel");
		selectedLevel = Lvl.LevelInfos.currentLevel;

		levelIndicators = GameObject.FindGameObjectsWithTag("LevelIndicator");

		RefreshLevelSelectionUI();

		_mainMenuPanel = GameObject.Find("MainMenuPanel");
		_gameBanner = GameObject.Find("GameNameBanner");
		_levelSelectionUI.SetActive(false);
		_levelSelectionName = _levelSelectionUI.transform.Find("Selected").Find("LevelName").gameObject;
		
		_swipe = GetComponent<LevelSelectionSwipe>();

		GameObject.Find("MusicManager").GetComponent<MusicManager>().PlayMenuMusic();

		//TRANSLATIONS
		_startButtonTxt.text = LanguageManager.Instance.GetTextValue("MainMenu.Play");
		_levelSelectTxt.text = LanguageManager.Instance.GetTextValue("MainMenu.LevelSelect");
		_levelSelectBanner1.text = LanguageManager.Instance.GetTextValue("MainMenu.LevelSelect");
		_levelSelectBanner2.text = LanguageManager.Instance.GetTextValue("MainMenu.LevelSelect.2");
		
		_eagleAudio.PlayDelayed(1.7f);
	}

	#region Play

	public void StartLoading()
	{
		// The started flag turns repeated play presses into no-ops until the scene is allowed to
		// activate.
		if( !started )
		{
			timer = 0f;
			started = true;
			_audio.Play();

			sceneLoading = SceneManager.LoadSceneAsync( "Loading" );
			// While activation is held back, Unity stops reporting progress at 0.9, which is the
			// threshold Update waits for.
			sceneLoading.allowSceneActivation = false;

			RefreshLevelSelectionUI();
			// The level name lives inside the selection panel, which LevelSelected hides. Moving
			// it under UI keeps it visible during the transition.
			_levelSelectionName.transform.parent = GameObject.Find("UI").transform;
			_levelSelectionName.SetActive(true);

			_handSelection.transform.parent = GameObject.Find("UI").transform;
			
			GetComponent<MainMenuAnimator>().StartAnimationBackward();

			GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().FadeOut(-10);
		}
	}

	private void LoadScene()
	{
		sceneLoading.allowSceneActivation = true;
	}

	private void Update()
	{
		if(started)
		{
			timer += Time.deltaTime;

			// Each frame re-activates the hand marker that LevelSelected hid and places it on the
			// chosen level.
			SetHandSelection();

			// Lerp clamps its factor, so the intensity climbs to 4 at three seconds and stays
			// there. At 1.5 seconds it is 2.
			_bloom.intensity = Mathf.Lerp(0f, 4f, timer/duration);
			

			if( timer >= duration && sceneLoading.progress >= 0.9f )
			{
				LoadScene();
				started = false;
			}
		}
	}

	#endregion


	#region LevelSelection

	public void ShowLevelSelection()
	{
		RefreshLevelSelectionUI();
		// The panel appears only after the backward menu animation has had time to run.
		Invoke("ShowLevelSelectionUI", duration*0.22f);
		GetComponent<MainMenuAnimator>().StartAnimationBackward();
	}

	private void ShowLevelSelectionUI()
	{
		_levelSelectionUI.SetActive(true);
		levelSelection = true;
		_swipe.activated = true;
		SetHandSelection();
	}
	
	public void BackToMainMenu()
	{
		_levelSelectionUI.SetActive(false);
		levelSelection = false;
		_swipe.activated = false;
		_handSelection.SetActive(false);

		GetComponent<MainMenuAnimator>().StartAnimationForward();
	}

	private void SetHandSelection()
	{
		_handSelection.SetActive(true);
		// The marker's target is found by name, so for level 3 a GameObject named "3" must exist.
		_handSelection.transform.position = GameObject.Find(selectedLevel.ToString()).transform.position;
	}

	public void LevelSelected(int lvl)
	{
		selectedLevel = lvl;
		Lvl.LevelInfos.SetCurrentLevel(selectedLevel);
		_levelSelectionUI.SetActive(false);
		_handSelection.SetActive(false);
		StartLoading();
	}

	/// <summary>
	/// Starts the level already highlighted in the picker, while the overload above takes the level
	/// number directly.
	/// </summary>
	public void LevelSelected()
	{
		Lvl.LevelInfos.SetCurrentLevel(selectedLevel);
		_levelSelectionUI.SetActive(false);
		_handSelection.SetActive(false);
		StartLoading();
	}

	public void ShiftLevel(bool left)
	{
		_levelSelectionScroll.Play();
		
		if(left)
		{
			// Level 1 is the lower bound, so shifting left from it only plays the scroll sound.
			if(selectedLevel > 1)
			{
				selectedLevel --;
				SetHandSelection();
			}
		}
		else
		{
			if(selectedLevel < highestLevel)
			{
				int next = selectedLevel + 1;
				// For example, at level 2 with highestLevel 5, the move needs PlayerPrefs
				// "lvl3_unlock" to equal 1.
				if(PlayerPrefs.GetInt("lvl" + next.ToString() + "_unlock") == 1)
				{
					selectedLevel ++;
					SetHandSelection();
				}
			}
		}

		// Runs even when the selection did not change, so the labels always match selectedLevel.
		RefreshLevelSelectionUI();
	}

	private void RefreshLevelSelectionUI()
	{
		// Stores the selection first, so the currentLevel and currentLevelName read below describe
		// it.
		Lvl.LevelInfos.SetCurrentLevel(selectedLevel);

		// A key that was never set reads as 0 and shows no stars. A score of 2 shows star1 and
		// star2.
		int starsNum = PlayerPrefs.GetInt("lvl" + selectedLevel + "_score");
		
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);

		if(starsNum >= 1)
			star1.SetActive(true);
		if(starsNum >= 2)
			star2.SetActive(true);
		if(starsNum >= 3)
			star3.SetActive(true);

		_levelNumber.text = LanguageManager.Instance.GetTextValue("Level") + " " + Lvl.LevelInfos.currentLevel;
		_levelName.text = Lvl.LevelInfos.currentLevelName;
	}
	#endregion
}
