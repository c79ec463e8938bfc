/*
 * Keeps one music object alive across scene loads and drives the shared mixer. At start the saved
 * "music" and "sfx" settings set MusicVolume and SFXVolume to -80 dB (off) or 0 dB. Play switches
 * the clip only when it differs or has stopped. FadeOut and FadeIn only set a target, and Update
 * then eases MusicVolume toward it at fadeSpeed dB per second.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The one music player, kept across scenes. Applies the saved music and sound settings to the
/// mixer at start and fades the music volume between scenes.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public AudioMixer _mixer;
    public AudioSource _audio;
    public AudioClip menuMusic;
    public AudioClip levelCompletedMusic;
    public AudioClip levelLostMusic;
    public bool musicDisabled;
    public float fadeSpeed = 20f;

    float volume;
    float targetVolume;

    void Awake()
    {
        // Each scene builder makes a new MusicManager. If one kept from an earlier scene already
        // exists, the new one destroys itself here in Awake, so its Start never runs and the saved
        // settings are not applied twice. When it is alone, the search finds only itself.
        foreach (GameObject other in GameObject.FindGameObjectsWithTag("MusicManager"))
        {
            if (other != gameObject)
            {
                DestroyImmediate(gameObject);
                return;
            }
        }
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // A missing key reads as 0, so with no saved setting the music starts off.
        musicDisabled = PlayerPrefs.GetInt("music") == 0;
        _mixer.SetFloat("MusicVolume", musicDisabled ? -80 : 0);
        _mixer.SetFloat("SFXVolume", PlayerPrefs.GetInt("sfx") == 0 ? -80 : 0);
    }

    void Update()
    {
        // While the music is disabled, fades do nothing and MusicVolume stays at -80 dB.
        if (musicDisabled || volume == targetVolume)
        {
            return;
        }
        // Steps toward the target without passing it. For example, starting at 0 dB with a target
        // of -20, fadeSpeed 20 and a frame time of 0.1 s, each frame moves 2 dB, and after ten
        // frames Max holds the volume at -20.
        volume = volume < targetVolume ? Mathf.Min(targetVolume, volume + fadeSpeed * Time.deltaTime)
                                       : Mathf.Max(targetVolume, volume - fadeSpeed * Time.deltaTime);
        _mixer.SetFloat("MusicVolume", volume);
    }

    void Play(AudioClip clip)
    {
        // Asking for the clip already playing does not restart it.
        if (_audio.clip == clip && _audio.isPlaying)
        {
            return;
        }
        _audio.clip = clip;
        _audio.Play();
    }

    public void PlayMenuMusic()
    {
        Play(menuMusic);
    }

    public void PlayLevelCompletedMusic()
    {
        Play(levelCompletedMusic);
    }

    public void PlayLevelLostMusic()
    {
        Play(levelLostMusic);
    }

    public void FadeOut(float dB)
    {
        targetVolume = dB;
    }

    public void FadeIn()
    {
        targetVolume = 0;
    }
}
