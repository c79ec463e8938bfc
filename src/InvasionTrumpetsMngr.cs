/*
 * Plays the trumpet effect shown when an invasion is called. InvasionCalled starts an animation.
 * Half a second later it swaps both trumpet images to sprite2 and plays the clip. Once the clip's
 * length has passed, it restores sprite1. InvasionEnded only plays the closing animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvasionTrumpetsMngr : MonoBehaviour
{
    private Image _trumpetImg1;
    private Image _trumpetImg2;
    public Sprite sprite1;
    public Sprite sprite2;
    private Animator _animator;
    private AudioSource _audio;

    [HideInInspector]
    public float audioDuration;

    void Start()
    {
        _trumpetImg1 = transform.Find("Trumpet1").gameObject.GetComponent<Image>();
        _trumpetImg2 = transform.Find("Trumpet2").gameObject.GetComponent<Image>();
        _audio = GetComponent<AudioSource>();
        // Read once in Start. This assumes the AudioSource has a clip assigned.
        audioDuration = _audio.clip.length;
        _animator = GetComponent<Animator>();
        _animator.enabled = false;
    }

    void Update()
    {
    }

    public void InvasionCalled()
    {
        _animator.enabled = true;
        _animator.Play("InvasionAnim");
        Invoke("Sound", 0.5f);
        // Hide runs when the sound ends. For a 2 second clip, sprite1 comes back 2.5 seconds after
        // the call.
        Invoke("Hide",0.5f + audioDuration);
    }

    public void InvasionEnded()
    {
        _animator.Play("EndedInvasionAnim");
    }

    private void Sound()
    {
        _trumpetImg1.sprite = sprite2;
        _trumpetImg2.sprite = sprite2;
        _audio.Play();
    }

    private void Hide()
    {
        _trumpetImg1.sprite = sprite1;
        _trumpetImg2.sprite = sprite1;
    }
}
