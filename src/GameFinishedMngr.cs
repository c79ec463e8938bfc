using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GameFinishedMngr : MonoBehaviour {

	public Text txt1;
	public Text txt1_1;
	public Text txt2;
	public Text txt3;
	Color color;
	float timer;
	float fadeTimer;
	float alpha;

	public Image _mainBtnImg;
	public Image _mainBtnImg2;

	// Use this for initialization
	void Start () {
		color = new Color (1, 1, 1, 0);
		txt1.text = LanguageManager.Instance.GetTextValue ("GameFinished.1");
		txt1_1.text = LanguageManager.Instance.GetTextValue ("GameFinished.1.1");
		txt2.text = LanguageManager.Instance.GetTextValue ("GameFinished.2");
		txt3.text = LanguageManager.Instance.GetTextValue ("GameFinished.3");

		GameObject.FindGameObjectWithTag ("MusicManager").GetComponent <MusicManager> ().PlayLevelCompletedMusic ();

		Lvl.LevelInfos.SetCurrentLevel (Lvl.LevelInfos.GetHighestLevelNotGold());

		// Copies maximumLevel into highestLevel; GetInt returns 0 when the key is unset.
		PlayerPrefs.SetInt("highestLevel", PlayerPrefs.GetInt ("maximumLevel"));
	}

	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if (timer > 6) {
			// Each frame adds 10% of the current value, so after the 6 second wait the buttons
			// fade in slowly, then fast. They are fully opaque once fadeTimer reaches 170.
			fadeTimer += Time.deltaTime + (fadeTimer * 0.1f);
			_mainBtnImg.color = Color.Lerp (color, Color.white, fadeTimer / 170);
			_mainBtnImg2.color = Color.Lerp (color, Color.white, fadeTimer / 170);
		}
	}
}
