/*
 * Drives a unit's Animator from the state held by a GringoUpdate, and applies melee damage timed
 * to the attack animation. Update compares the state with the one seen last frame, so the Attack
 * and Die bools and ForceStop change only on a transition. Damage timing and the Speed parameter
 * are updated every frame while the matching state lasts. Initialize must be called before Update,
 * because animator and _mngr are unset until then.
 */
using UnityEngine;

public class GringoAnimatorMngr : MonoBehaviour {

    [HideInInspector]
    public Animator animator;

    GringoUpdate _mngr;

    WallPieceManager _attackedWallMngr;
    EnemyManager _attackedEnemyMngr;

    float attackDamage;
    bool attackEnabled;

    GringoUpdate.GringoState previousState;

    AnimatorStateInfo _animationState;
    float animTime;

    public AudioSource _attackAudio;
    public AudioSource _enemyAttackAudio;

    public void Initialize(GringoUpdate gU) {

        animator = GetComponent<Animator>();
        _mngr = gU;
        // Seeding with dying makes the first Update treat any other starting state as a
        // transition.
        previousState = GringoUpdate.GringoState.dying;
        ForceStop();
    }

    void Update() {

        if (previousState != _mngr.state) {

            if (_mngr.state == GringoUpdate.GringoState.attackingWall) {

                _attackedWallMngr = _mngr._attackedWallManager;
                attackDamage = _mngr.attackDamage;
                animator.SetBool("Attack", true);
            }
            else if (_mngr.state == GringoUpdate.GringoState.luchadorAttackingEnemy) {

                // This target comes from a LuchadorUpdate on this same GameObject, not from _mngr,
                // so that component and its _enemyObjective must be present.
                _attackedEnemyMngr = gameObject.GetComponent<LuchadorUpdate>()._enemyObjective.GetComponent<EnemyManager>();
                attackDamage = _mngr.attackDamage;
                animator.SetBool("Attack", true);
            }
            else {
                animator.SetBool("Attack", false);
            }

            if (_mngr.state == GringoUpdate.GringoState.dying) {

                animator.SetBool("Die", true);
            }
            else if (_mngr.state == GringoUpdate.GringoState.idle
                || _mngr.state == GringoUpdate.GringoState.unemployed
                || _mngr.state == GringoUpdate.GringoState.magnetized) {

                ForceStop();
            }
        }
        previousState = _mngr.state;

        if (_mngr.state == GringoUpdate.GringoState.attackingWall) {

            AttackUpdate();
        }

        if (_mngr.state == GringoUpdate.GringoState.luchadorAttackingEnemy) {

            EnemyAttackUpdate();
        }

        if (_mngr.state == GringoUpdate.GringoState.movingToWall
            || _mngr.state == GringoUpdate.GringoState.invading
            || _mngr.state == GringoUpdate.GringoState.luchadorAssaulting
            || _mngr.state == GringoUpdate.GringoState.movingToMagnet) {

            animator.SetFloat("Speed", _mngr.currentSpeed);
        }
    }

    void AttackUpdate() {

        _animationState = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime keeps counting across loops, so the remainder is the progress within the
        // current loop; for example, 2.45 gives 0.45, which falls inside the hit window.
        animTime = (_animationState.normalizedTime) % 1;

        // The flag is re-armed during the first 40% of each loop and cleared after a hit, so
        // damage lands at most once per loop, on a frame between 0.4 and 0.6.
        if (animTime < 0.4f) { attackEnabled = true; }

        // The wall is only checked during the wind-up part of a loop, so a swing already past 0.4
        // still plays out.
        if (animTime < 0.4f && !_attackedWallMngr.alive) {

            // ForceStop clears the animator bools but not _mngr.state, so this method keeps
            // running each frame until the state changes.
            ForceStop();
        }
        else if (attackEnabled && animTime > 0.4f && animTime < 0.6f) {

            _attackAudio.Play();
            _attackedWallMngr.Damage(attackDamage);
            attackEnabled = false;
        }
    }

    void EnemyAttackUpdate() {

        _animationState = animator.GetCurrentAnimatorStateInfo(0);
        animTime = (_animationState.normalizedTime) % 1;

        if (animTime < 0.4f) { attackEnabled = true; }

        if (animTime < 0.4f && _attackedEnemyMngr.dead) {

            ForceStop();
        }

        if (attackEnabled && animTime > 0.4f && animTime < 0.6f) {

            _enemyAttackAudio.Play();
            _attackedEnemyMngr.Damage(attackDamage);
            attackEnabled = false;
        }
    }

    /// <summary>
    /// Only Attack and Speed are reset; the Die bool is left as it is.
    /// </summary>
    public void ForceStop() {

        animator.SetBool("Attack", false);
        animator.SetFloat("Speed", 0f);
    }
}
