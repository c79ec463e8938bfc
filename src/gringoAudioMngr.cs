/*
 * Plays unit sounds driven by the state of the GringoUpdate on the same object. Start gives each
 * AudioSource a randomised pitch. Each frame, Update sets the move volume from currentSpeed
 * whenever the state is a moving one. When the state differs from the state recorded on the
 * previous frame, Update stops every source and starts the sound mapped to the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class gringoAudioMngr : MonoBehaviour
{

    private GringoUpdate _script;
    /// <summary>
    /// Begins at the enum's default value, so a first state equal to that default starts no sound.
    /// </summary>
    private GringoUpdate.GringoState prevState;

    public AudioSource _moveAudio;
    public AudioSource _attackAudio;
    public AudioSource _dieAudio;



    // Use this for initialization
    void Start()
    {
        _script = gameObject.GetComponent<GringoUpdate>();
        // Each instance gets its own pitch: 0.9–1.1 for move and attack, 0.85–1.15 for die.
        _moveAudio.pitch = Random.Range(0.9f, 1.1f);
        _attackAudio.pitch = Random.Range(0.9f, 1.1f);
        _dieAudio.pitch = Random.Range(0.85f, 1.15f);
    }

    // Update is called once per frame
    void Update()
    {
        if (_script.state == GringoUpdate.GringoState.movingToWall || _script.state == GringoUpdate.GringoState.invading || _script.state == GringoUpdate.GringoState.luchadorAssaulting)
        {
            // Volume has a floor of 0.5. A speed of 0.2 gives 0.5, and a speed of 0.8 gives 0.8.
            _moveAudio.volume = Mathf.Max(0.5f, _script.currentSpeed);
        }
        // Only transitions trigger sounds. All sources stop first, so idle and unemployed end in
        // silence.
        if (prevState != _script.state)
        {
            StopAllAudio();

            switch (_script.state)
            {
                case GringoUpdate.GringoState.idle:
                    break;
                case GringoUpdate.GringoState.movingToWall:
                    PlayMoveSound();
                    break;
                case GringoUpdate.GringoState.attackingWall:
                    PlayAttackSound();
                    break;
                case GringoUpdate.GringoState.invading:
                    PlayMoveSound();
                    break;
                case GringoUpdate.GringoState.luchadorAssaulting:
                    PlayMoveSound();
                    break;
                case GringoUpdate.GringoState.luchadorAttackingEnemy:
                    PlayLuchadorPunchesSound();
                    break;
                case GringoUpdate.GringoState.unemployed:
                    break;
                case GringoUpdate.GringoState.dying:
                    PlayDieSound();
                    break;
            }
        }
        // Recorded after the comparison, so the next frame can detect a change.
        prevState = _script.state;
    }

    void StopAllAudio()
    {
        _moveAudio.Stop();
        _attackAudio.Stop();
        _dieAudio.Stop();
    }

    void PlayMoveSound()
    {
        // The move sound starts 0.2 s after the state change.
        _moveAudio.PlayDelayed(0.2f);
    }

    void PlayDieSound()
    {
        _dieAudio.Play();
    }

    void PlayAttackSound()
    {

    }

    void PlayLuchadorPunchesSound()
    {

    }
}
