/*
 * Drives the enemy-hunting behaviour of a unit whose overall state lives in the shared
 * GringoUpdate. While that state is neither invading nor dying and the manager's magnet is off,
 * Update periodically starts a coroutine that lists objects tagged Enemy, sorts them by distance
 * and picks the first one whose parent is not tagged Vehicle and which the NavMesh agent can reach
 * by a complete path. Assault then sends the agent to that enemy. On arrival, Attack switches to
 * attacking if the unit is close enough, and otherwise idles it. LuchadorIdleize clears the target
 * and lets the next search start on the following frame.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class LuchadorUpdate : MonoBehaviour 
{
	public GringoUpdate _mainUpdate;
	[HideInInspector] public GameObject _enemyObjective;
	private EnemyManager _enemyMngr;
	private Vector3 enemyPosition;
	private float distanceToEnemy;
	private float attackTimer;
	private bool findingEnemy;
	private float checkEnemyReachableEvery = 0.3f;
	private float enemyPositionReachedDistance = 0.2f;
	private Coroutine checkEnemy;
	/// <summary>
	/// Starts above checkEnemyReachableEvery, so the first search can begin on the first eligible
	/// frame.
	/// </summary>
	private float timer = 666f;
	private NavMeshPath path = new NavMeshPath();
	private List<GameObject> _enemies = new List<GameObject>();

	private void Update()
	{
		if(_mainUpdate.state != GringoUpdate.GringoState.invading && _mainUpdate.state != GringoUpdate.GringoState.dying)
		{
			// The timer keeps counting while the magnet is active, but no search or state handling
			// runs until it turns off.
			timer += Time.deltaTime;
			if(_mainUpdate._manager.magnetActivated)
			{
				return;
			}
			if(_mainUpdate.state != GringoUpdate.GringoState.luchadorAttackingEnemy && timer > checkEnemyReachableEvery && !findingEnemy)
			{
				// findingEnemy keeps a second coroutine from starting while one is still
				// searching; the coroutine clears it when it ends.
				findingEnemy = true;
				timer = 0f;
				checkEnemy = StartCoroutine(CheckReachableEnemy());
			}
			
			if(_mainUpdate.state == GringoUpdate.GringoState.luchadorAssaulting)
			{
				if(_mainUpdate.CheckIfReachedDestination())
				{
					Attack();
				}
				CheckIfEnemyIsDead();
			}
			else if (_mainUpdate.state == GringoUpdate.GringoState.luchadorAttackingEnemy)
			{
				CheckIfEnemyIsDead();
			}
			else if (_mainUpdate.state == GringoUpdate.GringoState.luchadorGoingToEnemyPosition)
			{
				// For example, with 0.15 units left, reached is true, the agent is switched off
				// and the unit idles.
				bool reached = _mainUpdate._agent.remainingDistance < enemyPositionReachedDistance;
				_mainUpdate._agent.enabled = !reached;
				if(reached)
				{
					LuchadorIdleize();
				}
			}
		}
	}

	private IEnumerator CheckReachableEnemy()
	{
		while(true)
		{
			_enemies.Clear();
			_enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));

			if(_enemies.Count > 0)
			{
				if(!_mainUpdate._agent.enabled)
				{
					_mainUpdate.SwitchMovements(true, false);
					while(!_mainUpdate._agent.enabled)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				// Sorting nearest first means the first enemy with a complete path is the nearest
				// reachable one.
				_enemies = _enemies.OrderBy(go => Vector3.Distance(transform.position, go.transform.position)).ToList();
				
				if(_enemies[0] == _enemyObjective)
				{
					yield return null;
				}

				for (int i = 0; i < _enemies.Count; i++)
				{
					if(_enemies[i].transform.parent.gameObject.tag != "Vehicle")
					{
						// Stops the search if the agent was disabled or findingEnemy was cleared
						// while the coroutine waited.
						if(!_mainUpdate._agent.enabled || !findingEnemy)
						{
							findingEnemy = false;
							yield break;
						}
						
						_mainUpdate._agent.CalculatePath(_enemies[i].transform.position, path);

						// Waits until the path request has been computed before reading its
						// status.
						while(_mainUpdate._agent.pathPending)
						{
							yield return new WaitForEndOfFrame();
						}

						if( path.status == NavMeshPathStatus.PathComplete && path.corners.Length > 0 )
						{
							_enemyObjective = _enemies[i];
							Assault();
							findingEnemy = false;
							yield break;
						}
					}
				}
			}
			// The wait between scans is the base interval scaled by Lvl.LevelInfos.performance.
			yield return new WaitForSeconds(checkEnemyReachableEvery * Lvl.LevelInfos.performance);
		}
	}

	private void CheckIfEnemyIsDead()
	{
		if(_enemyObjective == null)
		{
			LuchadorIdleize();
		}
		else
		{	
			enemyPosition = _enemyObjective.transform.position;
			if(!_enemyObjective.activeInHierarchy && _mainUpdate.state == GringoUpdate.GringoState.luchadorAttackingEnemy)
			{
				LuchadorIdleize();
			}
		}
	}

	private void CheckAttackedEnemyDead()
	{
	}

	private void Assault()
	{
		_mainUpdate.SwitchMovements(true, true);

		_mainUpdate._agent.SetDestination(_enemyObjective.transform.position);
		_mainUpdate.distanceToDestination = 666f;

		_mainUpdate.state = GringoUpdate.GringoState.luchadorAssaulting;
	}

	private void Attack()
	{
		_mainUpdate.SwitchMovements(false, false);
		
		// Attacking needs a live target closer than destinationReachedDistance; otherwise the unit
		// idles and a new search follows.
		if(_enemyObjective != null && Vector3.Distance(transform.position, _enemyObjective.transform.position) < _mainUpdate.destinationReachedDistance)
		{
			_mainUpdate.state = GringoUpdate.GringoState.luchadorAttackingEnemy;
			transform.LookAt(_enemyObjective.transform);
		}
		else
		{
			LuchadorIdleize();
		}
	}

	private void LuchadorIdleize()
	{
		// Placing the timer one second past the interval lets Update start a new search on the
		// next frame.
		timer = checkEnemyReachableEvery + 1f;
		_enemyObjective = null;
		_mainUpdate.Idleize(true);
	}
}
