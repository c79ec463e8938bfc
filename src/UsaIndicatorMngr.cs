/*
 * Shows progress toward a level's target count, read from PlayerPrefs for the current level, as a
 * "current/target" label and a slider fill; other code pushes new counts in through UpdateUi.
 */
using UnityEngine;
using UnityEngine.UI;


public class UsaIndicatorMngr : MonoBehaviour {
		
	Slider _slider;

	public Text _text;

	public int objectiveMexies;
	public int currentMexies;
	
	// Use this for initialization
	void Start () {
		_slider = GetComponent<Slider>();

		objectiveMexies = PlayerPrefs.GetInt("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_minBorderMexies");

		UpdateUi(0);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateUi(int score)
	{
		currentMexies = score;


		_text.text = currentMexies.ToString() + "/" + objectiveMexies.ToString();
		

		// At or past the target, including a target of 0, the bar is pinned full; otherwise 3 of
		// 12 fills 0.25.
		if(currentMexies < objectiveMexies)
		{
			_slider.value = Mathf.Lerp(0,1,(float)currentMexies / objectiveMexies);
		}
		else if(_slider != null)
		{
			_slider.value = 1;
		}
	}
}
