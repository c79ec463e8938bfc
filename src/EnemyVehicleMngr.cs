/*
 * Drives a vehicle round a loop of waypoints found by name at start: "evp", the 1-based index,
 * then the object's name with "EnemyVehicle" removed, so "EnemyVehicle2" with 4 destinations uses
 * evp12 to evp42. Once the agent is within a speed-scaled distance of the current waypoint, it
 * moves on to the next and wraps back to the first.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyVehicleMngr : MonoBehaviour {

	NavMeshAgent _agent;
	Vector3[] destinations;
	int currentDestination;
	public int numberOfDestinations = 4;
	public float speed = 1;
	float remainingDistance = 1;

	// Use this for initialization
	void Start () {
		_agent = GetComponent <NavMeshAgent> ();
		_agent.speed = speed;
		_agent.acceleration = speed * 1.2f;
		// The arrival radius grows with speed; speed 5 gives 3 units.
		remainingDistance = speed * 0.6f;


		string numberString = string.Empty;

		if (gameObject.name != "EnemyVehicle")
		{
			numberString = gameObject.name.Replace ("EnemyVehicle", string.Empty);
		}

		destinations = new Vector3[numberOfDestinations];
		for (int i = 0; i < numberOfDestinations; i++)
		{
			destinations[i] = GameObject.Find ("evp" + (i + 1).ToString() + numberString).transform.position;
		}
		_agent.SetDestination(destinations[0]);
	}
	
	// Update is called once per frame
	void Update () {

		if (!_agent.pathPending && _agent.remainingDistance <= remainingDistance) {
			currentDestination ++;

			if (currentDestination >= numberOfDestinations) {
				currentDestination = 0;
			}
			_agent.SetDestination (destinations[currentDestination]);
		}
	
	}
}
