/*
 * Drives one enemy unit through a per-frame state machine that picks between marching on a flag
 * position, heading to an activated magnet, or walking to and attacking a wall attack point. The
 * FindWall coroutine keeps scanning the wall manager's attack points and stores the first
 * reachable unclaimed one as a ready-made path, which StartMoving_new and MoveToNearestWall
 * consume on the next idle frame. Attack points are claimed through their targeted flag and
 * released whenever the unit leaves the wall states, fails to reach them or dies. Movement swaps
 * the NavMeshAgent and NavMeshObstacle so that, outside short transitions, just one of them is on.
 * Initialize must run before Update, since it fetches the agent, obstacle and animator manager and
 * starts the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UltimatePooling;
using UnityEngine.AI;

public class GringoUpdate : MonoBehaviour
{
    // Components
    [HideInInspector]
    public WallManager _wallManager;
    [HideInInspector]
    public MainManager _manager;
    [HideInInspector]
    public AmericanFlagManager _flagManager;

    private GringoAnimatorMngr _animatorMngr;
    [HideInInspector]
    public NavMeshAgent _agent;
    [HideInInspector]
    public NavMeshObstacle _obstacle;

    // Enemy values
    public float maxLife = 1.0f, life = 1.0f;
    public float attackDamage = 10.0f;
    [HideInInspector]
    public float attackRate = 1.1f;

    /// <summary>
    /// The luchador states are read here by the stuck check and the target indicator logic.
    /// </summary>
    public enum GringoState
    {
        idle,
        movingToWall,
        attackingWall,
        invading,
        dying,
        unemployed,
        movingToMagnet,
        magnetized,
        luchadorAssaulting,
        luchadorAttackingEnemy,
        luchadorGoingToEnemyPosition
    }

    // Flow control
    public GringoState state;
    /// <summary>
    /// Copied from state at the end of each Update, so a difference between the two marks a
    /// transition made since the previous frame.
    /// </summary>
    public GringoState prvsState;
    /// <summary>
    /// _attackedWall is the wall being pursued or attacked; _nearestWall is the candidate FindWall
    /// found last.
    /// </summary>
    GameObject _attackedWall, _nearestWall;

    // Visuals
    public GameObject mexieTargetIndicatorPrefab;

    // Path/speed equation
    [HideInInspector]
    public float currentSpeed;

    /// <summary>
    /// Arrival radius for CheckIfReachedDestination; it is tripled while invading.
    /// </summary>
    public float destinationReachedDistance;
    float destinationReachedSpeed = 0.9f;
    /// <summary>
    /// A unit that arrives must be at most this far from its attack point to start attacking;
    /// otherwise HasHitTheWall sends it idle.
    /// </summary>
    public float safetyDestinationReachedDistance;

    float findAnotherPathTimer = 0.0f;
    float findAnotherPathTime = 0.1f;
    /// <summary>
    /// stuckTimer sums the seconds a moving unit stays nearly still; past stuckTime (1 s) it is
    /// sent idle.
    /// </summary>
    float stuckTimer = 0.0f;
    float stuckTime = 1.0f;

    /// <summary>
    /// Shared loop counters kept as fields: FindWall keeps i across yields and FindPathLength uses
    /// j, so calling FindPathLength inside the FindWall loop leaves i untouched.
    /// </summary>
    private int i, j;

    /// <summary>
    /// _attackedPoint is the point this unit has claimed (targeted = true); _nearestAttackPoint is
    /// an unclaimed candidate not yet taken.
    /// </summary>
    AttackPoint _attackedPoint, _nearestAttackPoint;
    /// <summary>
    /// Replaced on every scan by the wall manager's list for the unit's current position.
    /// </summary>
    List<AttackPoint> _nearAttackPoints = new List<AttackPoint>();
    [HideInInspector]
    public WallPieceManager _attackedWallManager, _nearestWallManager;

    /// <summary>
    /// When false, an idle unit with no invasion or magnet to follow stays idle.
    /// </summary>
    [HideInInspector]
    public bool wallAttackEnabled;

    bool findingPathToWall;

    // Animations
    // Reset when spawning
    bool startingMovements, otherTargetIndiThanAttack;
    /// <summary>
    /// Seconds since Initialize; stuck detection stays off for the first 0.5 s.
    /// </summary>
    float lifeTime;
    float idle_spanQuestionMarkTimer;
    /// <summary>
    /// An idle or unemployed unit shows a question mark every this many seconds.
    /// </summary>
    float idle_spanQuestionMarkEvery = 4.0f;

    // Particles
    public GameObject _microMale;
    public ParticleSystem _deadParticle;

    // Magnetized
    float attackTimer;

    float magnetizedTimer;
    /// <summary>
    /// Moving to the magnet ends once the unit has spent magnetizedStandingStillTime seconds within
    /// magnetizedDistance of its destination.
    /// </summary>
    float magnetizedStandingStillTime = 0.2f;
    float magnetizedTryToMoveTime = 1.0f;
    float magnetizedDistance = 3.0f;

    public AudioSource _deadAudio;

    // Initialization values

    public void OnSpawned()
    {
        // Gives each spawn a death sound pitch between 1.75 and 2.25.
        _deadAudio.pitch = Random.Range(1.75f, 2.25f);
    }

    /// <summary>
    /// Resets every per-life value and puts the unit idle at pos, facing the world point rot
    /// (LookAt takes a position, not angles).
    /// </summary>
    public void Initialize(Vector3 pos, Vector3 rot)
    {
        state = GringoState.idle;

        transform.position = pos;
        transform.LookAt(rot);

        _animatorMngr = GetComponent<GringoAnimatorMngr>();
        _animatorMngr.Initialize(this);

        path = new NavMeshPath();
        bestPath = new NavMeshPath();
        currentPath = new NavMeshPath();

        _agent = GetComponent<NavMeshAgent>();
        _obstacle = GetComponent<NavMeshObstacle>();

        // The obstacle is turned off before the agent is turned on, and Warp places the agent at
        // the new position instead of its last one.
        _obstacle.enabled = false;
        _agent.enabled = true;
        _agent.Warp(transform.position);
        _agent.ResetPath();

        // Same 99999 value FindPathLength returns for a missing path.
        currentPathLength = 99999.0f;

        _agent.speed = maxSpeed;

        previousPosition = transform.position;
        GetComponent<CapsuleCollider>().enabled = true;
        transform.Find("Root").gameObject.SetActive(true);

        switchingMovements = false;
        findingPathToWall = false;
        wallAttackEnabled = true;

        otherTargetIndiThanAttack = true;

        life = maxLife;
        lifeTime = 0.0f;
        idle_spanQuestionMarkTimer = 0.0f;

        // Stops coroutines left from a previous life before starting the conflict watchdog and the
        // wall scan; the findWall handle lets ResetBestPath restart the scan.
        StopAllCoroutines();
        StartCoroutine(AvoidAgentObstacleConflict());
        findWall = StartCoroutine(FindWall());
    }

    // Flow control
    public float distanceToDestination;

    // Unit stats
    public float maxSpeed;

    // Logic vars
    int wallPieceTarget;

    // Pathfinding
    NavMeshPath path, bestPath;
    NavMeshPath currentPath;
    Vector3 previousPosition;
    float previousSpeed;

    // Movement control
    bool switchingMovements;
    float pathLength, currentPathLength;
    Vector3 lastDirection;

    // Coroutines
    Coroutine switchMovements;
    Coroutine findWall;

    /// <summary>
    /// Works out speed and distance, runs the current state's checks, then handles any state change
    /// made during this frame.
    /// </summary>
    void Update()
    {
        // In these states the agent is stopped or off, so speed is forced to 0 and distance to
        // 666, a value far beyond any arrival radius, so no arrival fires.
        if( state != GringoState.idle &&
            state != GringoState.unemployed &&
            state != GringoState.dying &&
            state != GringoState.attackingWall &&
            state != GringoState.magnetized )
        {
            // Only the velocity component along the unit's facing counts, as a fraction of
            // maxSpeed clamped to 0..1 by Lerp; e.g. 2 units/s forward with maxSpeed 4 gives 0.5,
            // and sideways drift gives 0.
            currentSpeed = Mathf.Lerp(0.0f, 1.0f,
                (Vector3.Project(_agent.velocity, transform.forward).magnitude / maxSpeed) );

            distanceToDestination = Vector3.Distance( transform.position, _agent.destination );
        }
        else
        {
            currentSpeed = 0.0f;
            distanceToDestination = 666.0f;
            stuckTimer = 0.0f;
        }

        switch (state)
        {
            case GringoState.idle:
                // An idle unit retries StartMoving_new every frame until one of its branches
                // changes the state.
                idle_spanQuestionMarkTimer += Time.deltaTime;
                StartMoving_new();
                SpawnQuestionMark();
            break;

            case GringoState.movingToWall:
                CheckIfAttackedWallIsDestroyed();
                currentPath = _agent.path;

                // The unreachable and stuck checks run only while the destination is not yet
                // reached.
                if( !CheckIfReachedDestination() )
                {
                    CheckIfCantReachDestination();
                }
            break;

            case GringoState.attackingWall:
                CheckIfAttackedWallIsDestroyed();
            break;

            case GringoState.invading:
                if( !CheckIfReachedDestination() )
                {
                    CheckIfCantReachDestination();
                }
            break;

            case GringoState.movingToMagnet:
                CheckIfReachedDestination();
            break;

            case GringoState.magnetized:
                magnetizedTimer += Time.deltaTime;

                // Keeps the agent off every frame while the unit is held at the magnet.
                _agent.enabled = false;
            break;

            case GringoState.unemployed:
                idle_spanQuestionMarkTimer += Time.deltaTime;
                SpawnQuestionMark();
            break;

            case GringoState.dying:
            break;
        }

        if( state != prvsState )
        {
            // Any state change drops the stored candidate path.
            bestPath.ClearCorners();

            CheckTargetIndicator();

            // Leaving the wall states for any other state releases the claimed point so other
            // units can take it.
            if( prvsState == GringoState.movingToWall ||
                prvsState == GringoState.attackingWall )
            {
                if( state != GringoState.movingToWall &&
                    state != GringoState.attackingWall &&
                    _attackedPoint != null )
                {
                    _attackedPoint.targeted = false;
                    _attackedPoint = null;
                }
            }
        }

        // Snapshots for the next frame; previousSpeed feeds the two-frame stillness test in
        // CheckIfCantReachDestination.
        previousSpeed = currentSpeed;
        prvsState = state;
        lifeTime += Time.deltaTime;
    }

    // Logic
    public void StartMoving_new()
    {
        stuckTimer = 0.0f;
        findAnotherPathTimer = 0.0f;

        if ( _manager.invasionCalled )
        {
            InvadeMurica();
        }
        else
        {
            if( _wallManager.fullyDestroyed )
            {
                return;
            }

            if( _manager.magnetActivated )
            {
                MoveToMagnet();
            }
            else if( wallAttackEnabled )
            {
                // startingMovements set means a switch coroutine is already turning the agent on,
                // so it is not restarted.
                if( !startingMovements )
                {
                    SwitchMovements( true, false );
                }

                // While the agent is still off this does nothing, and the next idle frame tries
                // again.
                MoveToNearestWall();
            }
        }
    }

    /// <summary>
    /// Acts only on a candidate from FindWall that is still unclaimed and whose wall piece is
    /// alive.
    /// </summary>
    void MoveToNearestWall()
    {
        if (_agent.enabled && bestPath != null )
        {
            if( _nearestAttackPoint != null &&
                !_nearestAttackPoint.targeted &&
                _nearestWallManager.alive )
            {
                state = GringoState.movingToWall;
                        
                // Releases any previous claim before claiming the new point; FindWall in other
                // units skips points marked targeted.
                if( _attackedPoint != null )
                {
                    _attackedPoint.targeted = false;
                }

                _attackedPoint = _nearestAttackPoint;
                _attackedPoint.targeted = true;

                _attackedWallManager = _nearestWallManager;
                _attackedWall = _nearestWall;    
            		
                // If the agent rejects the precomputed path, it computes its own path to the
                // attack point.
                if( !_agent.SetPath( bestPath ) )
                {
                    _agent.SetDestination( _attackedPoint.transform.position );
                }

                currentPathLength = FindPathLength( bestPath );
            }
        }
    }

    /// <summary>
    /// Runs until the unit dies, pausing while the agent is off, since path calculation uses the
    /// agent.
    /// </summary>
    IEnumerator FindWall()
    {
        while( state != GringoState.dying )
        {
            while( !_agent.enabled )
            {
                yield return new WaitForEndOfFrame();
            }

            // Each scan stops at the first point that is unclaimed, on a live piece and reachable
            // by a complete path.
            _nearAttackPoints = _wallManager.GetNearestAttackPoint( this.transform.position );

            for( i = 0; i < _nearAttackPoints.Count; ++i )
            {
                // Abandons the scan if the agent was switched off during a yield.
                if( !_agent.enabled )
                {
                    break;
                }

                if( !_nearAttackPoints[i].targeted &&
                    _nearAttackPoints[i]._wallPiece.alive )
                {
                    _agent.CalculatePath( _nearAttackPoints[i].transform.position, path );

                    if( path.status == NavMeshPathStatus.PathComplete &&
                        path.corners.Length > 0 )
                    {
                        // Sets new best path when idle
                        if( state == GringoState.idle )
                        {
                            // bestPath takes the computed path object and path gets a fresh one,
                            // so the next CalculatePath cannot overwrite the kept result.
                            bestPath = path;
                            path = new NavMeshPath();
                            _nearestAttackPoint = _nearAttackPoints [i];
                            _nearestWallManager = _nearestAttackPoint._wallPiece;
                            _nearestWall = _nearestWallManager.gameObject;
                        }

                        // Sets new best path if moving to wall has changed
                        if( state == GringoState.movingToWall &&
                            _nearAttackPoints[i] != _attackedPoint &&
                            FindPathLength( path ) < FindPathLength( _agent.path ) )
                        {
                            bestPath = path;
                            path = new NavMeshPath();
                            _nearestAttackPoint = _nearAttackPoints [i];
                            _nearestWallManager = _nearestAttackPoint._wallPiece;
                            _nearestWall = _nearestWallManager.gameObject;

                            if( state == GringoState.movingToWall )
                            {
                                MoveToNearestWall();
                            }
                        }

                        // A reachable candidate ends the scan whether or not it was adopted.
                        break;
                    }
                }

                // Spreads path queries over time scaled by Lvl.LevelInfos.performance; at 2,
                // candidates are 0.02 s apart and scans 0.2 s apart.
                yield return new WaitForSeconds( 0.01f * Lvl.LevelInfos.performance );
            }

            yield return new WaitForSeconds( 0.1f * Lvl.LevelInfos.performance );
        }
    }

    /// <summary>
    /// Switches movement immediately so the agent is on before SetDestination is called.
    /// </summary>
    void MoveToMagnet()
    {
        state = GringoState.movingToMagnet;

        magnetizedTimer = 0.0f;
        SwitchMovements( true, true );

        _agent.SetDestination( _manager._activatedMagnet.transform.position );

        findingPathToWall = false;
    }

    /// <summary>
    /// Gives up on a destination the path cannot reach, or one the unit cannot reach because it has
    /// stopped moving.
    /// </summary>
    void CheckIfCantReachDestination()
    {
        // Unreachable
        if (_agent.enabled &&
            (_agent.path.status == NavMeshPathStatus.PathInvalid ||
        	_agent.path.status == NavMeshPathStatus.PathPartial) )
        {
            if( _attackedPoint != null )
            {
                _attackedPoint.targeted = false;
            }

            Idleize(false);
        }
        else if (_agent.enabled &&
                 _agent.hasPath &&
                 (state == GringoState.movingToWall ||
                 state == GringoState.invading ||
                 state == GringoState.luchadorAssaulting))
        {
            // Counts as stuck only when both this and the previous frame are at or below 1% of max
            // speed, and only after the first half second of life.
            if( currentSpeed <= 0.01f && previousSpeed <= 0.01f )
            {
                if( lifeTime > 0.5f )
                {
                    stuckTimer += Time.deltaTime;

                    if( stuckTimer > stuckTime )
                    {
                        if( _attackedPoint != null )
                        {
                            _attackedPoint.targeted = false;
                        }

                        // Idleize(true) also switches the unit to an obstacle.
                        Idleize( true );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the agent is within the arrival radius, after acting on the arrival for
    /// the current state.
    /// </summary>
    public bool CheckIfReachedDestination()
    {
        if( _agent.enabled && _agent.hasPath )
        {
            // Toward the magnet, 0.2 s spent within 3 units settles the unit; leaving that radius
            // resets the timer, e.g. 0.1 s inside then a step out starts over.
            if( state == GringoState.movingToMagnet )
            {
                if( distanceToDestination <= magnetizedDistance )
                {
                    magnetizedTimer += Time.deltaTime;

                    if( magnetizedTimer >= magnetizedStandingStillTime )
                    {
                        state = GringoState.magnetized;

                        if( _agent.enabled )
                        {
                            _agent.Stop();
                            _agent.enabled = false;
                        }

                        magnetizedTimer = 0.0f;
                    }
                }
                else
                {
                    magnetizedTimer = 0.0f;
                }
            }
        }

        // Checked again because the magnet block above may have just turned the agent off.
        if( _agent.enabled && _agent.hasPath )
        {
            // E.g. a radius of 2 means arrival at 2 units for walls and the magnet, but 6 units
            // for the flag.
            if( distanceToDestination <= destinationReachedDistance *
                (state == GringoState.invading? 3 : 1) )
            {
                if( state == GringoState.movingToWall )
                {
                    HasHitTheWall();
                }
                else if( state == GringoState.invading )
                {
                    // Reaching the flag notifies the flag manager and removes the unit straight
                    // away, without Kill.
                    _flagManager.GringoReachedFlag();

                    SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType.FlagReached);
                    DestroyMe();
                }
                else if( state == GringoState.movingToMagnet )
                {
                    // Here the agent stays on; the magnetized case in Update turns it off on the
                    // next frame.
                    state = GringoState.magnetized;
                }

                return true;
            }
        }

        return false;
    }

    // Life control
    public void Kill()
    {
        // Reset values on death
        if( state != GringoState.dying )
        {
            state = GringoState.dying;

            if (_agent.enabled)
            {
                _agent.Stop();
            }

            // Plays the death particles, notifies the manager, hides the Root model and turns off
            // the collider, then removes the unit 1.1 s later.
            _deadParticle.Play();
            _manager.DisableGringoBeforeDying(this.gameObject);

            transform.Find("Root").gameObject.SetActive(false);

            // Resets values
            if( _attackedWall != null )
            {
                _attackedWall = null;
            }

            if( _attackedWallManager != null )
            {
                _attackedWallManager = null;
            }

            if( _attackedPoint != null )
            {
                _attackedPoint.targeted = false;
                _attackedPoint = null;
            }

            GetComponent<CapsuleCollider>().enabled = false;
            Invoke("DestroyMe", 1.1f);
        }
    }

    void DestroyMe()
    {
        _attackedWall = null; 
        _attackedWallManager = null;

        _manager.DestroyGringo(this.gameObject);
    }

    // Damage control
    public bool Damage( float dmg )
    {
        life -= dmg;

        if( life <= 0.0f )
        {
            Kill();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Expects _attackedWallManager and _attackedPoint to be set, as MoveToNearestWall does before
    /// the wall states.
    /// </summary>
    void CheckIfAttackedWallIsDestroyed()
    {
        if( !_attackedWallManager.alive )
        {
            _attackedPoint.targeted = false;

            // Clears the candidate and restarts the scan, so the next idle frame does not go back
            // to the dead piece.
            ResetBestPath();
            Idleize( false );
        }
    }

    public void ResetBestPath()
    {
        _nearestWallManager = null;
        _nearestWall = null;
        _nearestAttackPoint = null;

        bestPath.ClearCorners();

        StopCoroutine( findWall );
        findWall = StartCoroutine( FindWall() );
    }

    /// <summary>
    /// The unit becomes an obstacle after the stop and starts attacking only if the wall piece is
    /// alive and the unit is close enough; e.g. a safety distance of 1 and a gap of 1.4 sends it
    /// idle.
    /// </summary>
    void HasHitTheWall()
    {
        SwitchMovements( false, false );

        float distanceToPoint = Vector3.Distance( transform.position, _attackedPoint.transform.position );

        if( _attackedWallManager.alive && distanceToPoint <= safetyDestinationReachedDistance )
        {
            // Faces the point of the wall's box collider bounds nearest to the unit.
            transform.LookAt( _attackedWall.GetComponent<BoxCollider>().ClosestPointOnBounds(transform.position) );

            state = GringoState.attackingWall;
        }
        else
        {
            Idleize( true );
        }
    }

    /// <summary>
    /// Switches movement at once so SetDestination has an enabled agent; the claimed reference is
    /// cleared later by the state-change block in Update.
    /// </summary>
    public void InvadeMurica()
    {
        SwitchMovements( true, true );

        if( _attackedPoint != null )
        {
            _attackedPoint.targeted = false;
        }

        state = GringoState.invading;
        _agent.SetDestination( _manager.flagPosition );
    }

    public void TheWallWasDestroyed()
    {
        state = GringoState.unemployed;
        // A random start between 0 and 4 s spreads out the question marks of many units.
        idle_spanQuestionMarkTimer = Random.Range(0, idle_spanQuestionMarkEvery);

        currentSpeed = 0.0f;
        _animatorMngr.ForceStop();

        SwitchMovements( false, false );
    }

    /// <summary>
    /// Spawns an indicator on entry to a state; the Attack mark for walking to a wall is skipped if
    /// the last indicator shown was already Attack.
    /// </summary>
    void CheckTargetIndicator()
    {
        if( prvsState != GringoState.movingToWall &&
            prvsState != GringoState.attackingWall &&
            state == GringoState.movingToWall &&
            otherTargetIndiThanAttack )
        {
            SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType.Attack);
        }

        if( prvsState != GringoState.luchadorAssaulting &&
            state == GringoState.luchadorAssaulting )
        {
            SpanTargetIndicator( MexieTargetIndicator.TargetIndicatorType.Attack );
        }

        if( prvsState != GringoState.movingToMagnet &&
            state == GringoState.movingToMagnet )
        {
            SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType.TacoVan);
        }

        if( prvsState != GringoState.invading &&
            state == GringoState.invading )
        {
            SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType.Usa);
        }
    }

    // Target indicators
    public void SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType type)
    {
        if( state == GringoState.dying )
        {
            return;
        }

        // Spawns from the pool 5.7 units above the unit; a null spawn leaves everything unchanged.
        GameObject indicator = UltimatePooling.UltimatePool.spawn(mexieTargetIndicatorPrefab, transform.position + transform.up * 5.7f, Quaternion.identity);

        if( indicator == null )
        {
            return;
        }

        indicator.GetComponent<MexieTargetIndicator>().Init(this.transform, type);

        if( type != MexieTargetIndicator.TargetIndicatorType.Attack )
        {
            otherTargetIndiThanAttack = true;
        }
        else
        {
            otherTargetIndiThanAttack = false;
        }
    }

    void SpawnQuestionMark()
    {
        // Called from idle and unemployed, whose Update cases advance the timer.
        if( idle_spanQuestionMarkTimer >= idle_spanQuestionMarkEvery )
        {
            SpanTargetIndicator(MexieTargetIndicator.TargetIndicatorType.QuestionMark);

            idle_spanQuestionMarkTimer = 0.0f;
        }
    }

    // Move control
    public void Idleize(bool switchOffMovements)
    {
        // A dying unit is never put back to idle.
        if( state == GringoState.dying )
        {
            return;
        }

        // True also swaps to the obstacle and clears the path length; false keeps the agent on.
        if( switchOffMovements )
        {
            SwitchMovements(false, false);

            findingPathToWall = false;
            currentPathLength = 0.0f;
        }

        idle_spanQuestionMarkTimer = 0.0f;
        state = GringoState.idle;
    }

    // Coroutines
    IEnumerator ResetFindingPath()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Every 0.2 s, if agent and obstacle are both on, idles with movement switched off, which
    /// leaves just the obstacle on.
    /// </summary>
    IEnumerator AvoidAgentObstacleConflict()
    {
        while (true)
        {
            if ( _agent.enabled && _obstacle.enabled )
            {
                Idleize(true);
            }

            yield return new WaitForSeconds( 0.2f );
        }
    }

    /// <summary>
    /// Stops any pending switch so the newest request wins; doItNow applies it in this call instead
    /// of over frames.
    /// </summary>
    public void SwitchMovements( bool move, bool doItNow )
    {
        if( switchMovements != null )
        {
            StopCoroutine( switchMovements );
        }

        if( doItNow )
        {
            SwitchMovementsNow( move );
        }
        else
        {
            switchMovements = StartCoroutine( SwitchMovementsCoroutine(move) );
        }
    }

    void SwitchMovementsNow( bool move )
    {
        // The obstacle goes off before the agent comes on, so the two are not on together.
        if( move )
        {
            _obstacle.enabled = false;
            _agent.enabled = true;

            startingMovements = false;
            // 666 keeps the old distance from counting as an arrival before Update recomputes it.
            distanceToDestination = 666.0f;
        }
        else
        {
            _agent.enabled = false;
            _obstacle.enabled = true;
        }

        stuckTimer = 0.0f;
    }

    IEnumerator SwitchMovementsCoroutine( bool move )
    {
        switchingMovements = true;

        if( move )
        {
            if( startingMovements )
            {
                yield break;
            }
            else
            {
                startingMovements = true;
            }

            // If the obstacle was on, it is turned off and one frame passes before the agent is
            // turned on; if it was already off, the agent comes on without waiting.
            bool obstacleDisabled = false;

            while( !obstacleDisabled )
            {
                if( !_obstacle.enabled )
                {
                    obstacleDisabled = true;
                }
                else
                {
                    _obstacle.enabled = false;
                    yield return new WaitForEndOfFrame();
                }
            }

            _agent.enabled = true;
            distanceToDestination = 666.0f;

            startingMovements = false;
        }
        else
        {
            if( _agent.enabled )
            {
                _agent.enabled = false;
            }

            _obstacle.enabled = true;
        }

        stuckTimer = 0.0f;

        switchingMovements = false;
    }

    /// <summary>
    /// Sums the straight segments between corners; e.g. (0,0,0), (3,0,0), (3,0,4) give 3 + 4 = 7, a
    /// single corner gives 0, and a null or empty path gives 99999.
    /// </summary>
    private float FindPathLength( NavMeshPath path )
    {
        float total = 0.0f;

        if( path == null ||
            path.corners.Length == 0 )
        {
            return 99999.0f;
        }

        for( j = 0; j < path.corners.Length - 1; ++j )
        {
            total += Vector3.Distance( path.corners[j], path.corners[j+1] );
        }

        return total;
    }
}
