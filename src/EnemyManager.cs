/*
 * Drives one enemy shooter. A coroutine keeps a nearest-first list of colliders within attackArea,
 * and Update picks a target from that list when idle, turns toward it and fires once the cooldown
 * has passed. Moving and shooting exclude each other: StartMoving swaps the NavMeshObstacle for
 * the NavMeshAgent, while Shoot stops movement, enters a timed shooting state and schedules
 * CreateBullet halfway through the animation. Damage lowers life and calls Die, which cancels a
 * pending bullet and deactivates the object after a delay.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lvl;

public class EnemyManager : MonoBehaviour {

	public Rigidbody _bullet;
	public GameObject _gun;
	public GameObject _bulletPrefab;
	public LayerMask shootLayer;
	public float attackArea = 5;
	public float shootRate = 1;
	public float shootDamage = 1;
	float shootAnimTimer;
	bool shooting;

	public float life;

	float shootPower = 88;
	public Transform _fireTransform;

	List<Collider> targetColliders = new List<Collider>();
	List<int> targetPreference = new List<int>();

	NavMeshAgent _agent;
	NavMeshObstacle _obstacle;
	bool moving;
	Vector3 movementDestination;
	Vector3 targetPosition_noY;
	float detectTargetEvery = 0.12f;
	float currentSpeed;
	public float maxSpeed = 2;

	public AudioSource _shotgunCharge;
	public AudioSource _shotgunShoot;
	public AudioSource _scream;

	public bool dead = false;
	Animator animator;
	Collider lastShotCollider;
	GameObject targetGringo;
	GringoUpdate targetGringoUpdt;
	float detectTargetTimer;
	float shootTimer;
	int previousPreference;
	float shootAnimLenght = 0.5f;

	public float maxLife = 50;

	// Use this for initialization
	void Start () {
	
		Initialize ();
	}

	public void Initialize ()
	{
		_agent = GetComponent <NavMeshAgent> ();
		_agent.speed = maxSpeed;

		_obstacle = GetComponent <NavMeshObstacle> ();

		animator = GetComponent <Animator> ();

		transform.Find ("Projector").GetComponent <Projector>().orthographicSize = attackArea;

		// Keeps the shot rate above the animation length so the next shot cannot start before the
		// current one ends; for example 0.5 is raised to 0.525.
		if (shootRate < shootAnimLenght)
		{
			shootRate = shootAnimLenght * 1.05f;
			print ("The shoot rate is lower than the animation!");
		}
		// Starting the timer at shootRate lets the first shot fire as soon as a target is in
		// range.
		shootTimer = shootRate;

		life = maxLife;

		if (gameObject.name.Contains("Trump"))
		{
			animator.speed *= 2;
			detectTargetEvery /= 2;
		}

		StartCoroutine (GetNearbyMexies());
	}

	// Update is called once per frame
	void Update () {
	
		if (!dead) {

			shootTimer += Time.deltaTime;
			detectTargetTimer += Time.deltaTime;
			// A new target is picked only while idle and without a target, and at most once every
			// detectTargetEvery seconds.
			if (!moving && !shooting && targetGringo == null && detectTargetTimer >= detectTargetEvery) {
				DetectGringoToShoot ();
			}

			if (targetGringo != null) {

				if (targetGringoUpdt != null && targetGringoUpdt.state == GringoUpdate.GringoState.dying)
				{
					EndShoot ();
				}
				else if (Vector3.Distance (transform.position, targetGringo.transform.position) > attackArea) {
					EndShoot ();
				} else {

					targetPosition_noY = targetGringo.transform.position;
					targetPosition_noY.y = transform.position.y;
					transform.LookAt (targetPosition_noY);

				}

			} else {
				// Keeps the current heading; LookAt rebuilds the rotation with world up, so any
				// roll is removed.
				transform.LookAt (transform.position + (transform.forward * 10));
			}
			if (moving) {

				// The Speed parameter is the share of maxSpeed along the facing direction, clamped
				// to 0..1; 1 unit/s forward with maxSpeed 2 gives 0.5.
				currentSpeed = Mathf.Lerp (0, 1, Vector3.Project (_agent.velocity, transform.forward).magnitude / maxSpeed);
				animator.SetFloat ("Speed", currentSpeed);

				// Waiting until pathPending clears means the stop test reads remainingDistance
				// only after a path exists.
				if (!_agent.pathPending && _agent.remainingDistance <= _agent.stoppingDistance) {
					StopMovements ();
				}

			} else if (shooting) {

				shootAnimTimer += Time.deltaTime;
				if (shootAnimTimer > shootAnimLenght) {
					EndShoot ();
				}

			} else {

				if (targetGringo != null && Vector3.Distance (targetGringo.transform.position, transform.position) <= attackArea && shootTimer > shootRate) {
					Shoot ();
				}

			}
		}
		
	}

	public void StartMoving (Vector3 destination)
	{

		movementDestination = destination;
		// StartMovements enables the agent before the destination is assigned to it.
		StartMovements ();
		_agent.destination = movementDestination;

	}

	IEnumerator GetNearbyMexies ()
	{
		while (!dead)
		{
			targetColliders.Clear ();
			targetColliders.AddRange (Physics.OverlapSphere (transform.position, attackArea, shootLayer));
			// Nearest first, so DetectGringoToShoot sees closer colliders first.
			targetColliders = targetColliders.OrderBy(x => (transform.position - x.transform.position).sqrMagnitude).ToList();
			// With performance 1 the list refreshes every 0.2 s, and readers between refreshes see
			// the previous result.
			yield return new WaitForSeconds (0.2f * LevelInfos.performance);
		}
	}



	void DetectGringoToShoot ()
	{
		detectTargetTimer = 0;
		if (targetColliders.Count == 0) {
			return;
		} else if (targetColliders.Count == 1) {

			lastShotCollider = targetColliders[0];
			targetGringo = lastShotCollider.gameObject;

		} else {

			// Scores each collider: 1 for the last one shot, 2 for "Magnet"-tagged ones, 3 for all
			// others.
			targetPreference.Clear ();

			for (int i = 0; i < targetColliders.Count; i++) {
				if (targetColliders [i] == lastShotCollider) {
					targetPreference.Add (1);
				} else if (targetColliders [i].gameObject.tag == "Magnet") {
					targetPreference.Add (2);
				} else {
					targetPreference.Add (3);
				}
			}

			previousPreference = 0;
			// previousPreference stays 0, so every entry passes the test; the scan stops at the
			// nearest collider scored 3, and if every collider scores 1 or 2 the last (farthest)
			// one stays selected.
			for (int i = 0; i < targetColliders.Count; i++) {

				if (targetPreference[i] > previousPreference){

					lastShotCollider = targetColliders[i];
					targetGringo = lastShotCollider.gameObject;


					if (targetPreference[i] == 3) {
						break;
					}

				}
			}
				
		}
		if (targetGringo == null)
		{
			return;
		}
		// Cached for Update and CreateBullet, which both handle a null result.
		targetGringoUpdt = targetGringo.GetComponent <GringoUpdate> ();
	}

	void Shoot ()
	{
		animator.SetBool ("Shoot", true);
		StopMovements ();
		// Fires the bullet halfway through the animation, 0.25 s at the default length; Die
		// cancels this call.
		Invoke ("CreateBullet", shootAnimLenght / 2);
		shootTimer = 0;
		shootAnimTimer = 0;
		shooting = true;
		_shotgunCharge.Play ();
	}

	void EndShoot ()
	{
		animator.SetBool ("Shoot", false);
		shooting = false;
		targetGringo = null;
	}

	void CreateBullet ()
	{
		// EndShoot may have cleared the target between Shoot and this delayed call.
		if (targetGringo == null) {
			EndShoot ();
			return;
		}
		Vector3 targetPos = targetGringo.transform.position;
		targetPos.y += 1.5f;
		// Leads the target: the aim point 1.5 up is pushed along the target's forward by its
		// current speed, so speed 2 aims 2 units ahead and a target without GringoUpdate gets no
		// lead.
		Vector3 velocity = Vector3.Normalize(targetGringo.transform.forward);
		velocity *= targetGringoUpdt != null ? targetGringoUpdt.currentSpeed : 0;
		_fireTransform.LookAt (targetPos + velocity);
		var bulletGO = UltimatePooling.UltimatePool.spawn (_bulletPrefab, _fireTransform.position, _fireTransform.rotation);

		if (bulletGO == null) {
			return;
		}
		bulletGO.GetComponent <Complete.BulletScript> ()._shooter = this;

		bulletGO.transform.LookAt (targetPos + velocity);

		_shotgunShoot.Play ();

		UltimatePooling.UltimatePool.despawn (bulletGO, 2.0f);
		// Bullets move 1.5 times faster when attackArea is 28 or more.
		bulletGO.GetComponent <Rigidbody> ().velocity = shootPower * _fireTransform.forward * (attackArea >= 28 ? 1.5f : 1);
	}

	public void Damage (float value)
	{
		life -= value;
		// The !dead check keeps repeated hits from calling Die again.
		if (life <= 0.01f && !dead) {
			Die ();
		}
	}

	public void Die ()
	{
		animator.SetBool ("Die", true);
		CancelInvoke ("CreateBullet");
		dead = true;
		_obstacle.enabled = false;
		transform.Find ("BlobShadowProjector").gameObject.SetActive (false);
		_scream.Play ();
		// Calls this class's Destroy method by name, which deactivates the object 0.75 s later.
		Invoke("Destroy", 0.75f);
	}

	void Destroy ()
	{
		if (LevelInfos.currentLevel <= 6)
		{
			BroadcastMessage ("EnemyKilled");
		}

		gameObject.SetActive (false);
	}

	/// <summary>
	/// The agent and obstacle are switched so only one of them is enabled at a time.
	/// </summary>
	void StartMovements ()
	{
		moving = true;
		_obstacle.enabled = false;
		_agent.enabled = true;
	}

	void StopMovements ()
	{
		moving = false;
		animator.SetFloat ("Speed", 0);
		_agent.enabled = false;
		_obstacle.enabled = true;
	}

}
