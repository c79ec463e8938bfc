/*
 * Toggle button that mutes or restores either music or sound effects. The on/off state is saved in
 * PlayerPrefs, applied to an exposed AudioMixer volume parameter, and shown by swapping the
 * button's override sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TouchControlsKit;

public class VolumeButtonMngr : MonoBehaviour {

	public Image _buttonImg;

	public Sprite _enabled;
	public Sprite _disabled;

    public AudioMixer _musicMixer;

    MusicManager _musicManager;
	
	bool buttonEnabled;

	public bool music;

	// Use this for initialization
	void Start () {

        _musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();

        // A missing key reads as 0, so the button starts off until a 1 has been saved.
        if (music)
			buttonEnabled = (PlayerPrefs.GetInt("music") == 0) ? false : true;
		else
			buttonEnabled = (PlayerPrefs.GetInt("sfx") == 0) ? false : true;

		ChangeSprite();
	}
	
	 /// <summary>
	 /// The music argument, not the field, chooses which channel flips; the shared buttonEnabled
	 /// state decides the direction.
	 /// </summary>
	 public void ButtonPressed(bool music)
	{


		if(buttonEnabled)
		{
			Disable(music);
		}
		else
		{
			Enable(music);
		}

		ChangeSprite();
	}

	void Disable(bool music)
	{
		buttonEnabled = false;

		if(music)
		{
			PlayerPrefs.SetInt("music", 0);
			// -80 dB is the mixer's lowest level, effectively silence; Enable sets 0 dB, which
			// leaves the level unchanged.
			_musicMixer.SetFloat("MusicVolume", -80);

            _musicManager.musicDisabled = true;
		}
		else
		{
			PlayerPrefs.SetInt("sfx", 0);
			_musicMixer.SetFloat("SFXVolume", -80);
			
		}
	}

	void Enable(bool music)
	{
		buttonEnabled = true;
		
		if(music)
		{
			PlayerPrefs.SetInt("music", 1);
			_musicMixer.SetFloat("MusicVolume", 0);

            _musicManager.musicDisabled = false;
		}
		else
		{
			PlayerPrefs.SetInt("sfx", 1);
			_musicMixer.SetFloat("SFXVolume", 0);
			
		}
	}

	void ChangeSprite()
	{
		if(buttonEnabled)
			_buttonImg.overrideSprite = _enabled;
		else
			_buttonImg.overrideSprite = _disabled;
	}
}
