/*
 * Plays the click or error sound through its two assigned audio sources.
 */
using UnityEngine;

public class UISoundEffects : MonoBehaviour {

    public AudioSource _click;
    public AudioSource _error;

    public void PlayClick()
    {
        _click.Play();
    }

    public void PlayError()
    {
        _error.Play();
    }
}
