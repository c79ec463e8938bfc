/*
 * Sets the object 0.1 above the largest ground plane, then, after a random 1 to 2 s delay, keeps
 * checking the navmesh for a complete path to the flag. On the first complete path it sets
 * hasPathToFlag, makes the flag visible and clickable, shows the invasion button and, on levels up
 * to 6, broadcasts InvasionPossible. After that the search stops.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class FactoryMngr : MonoBehaviour {


	GameObject _flag;
	InvasionCommand _invasionCmd;
	MessageMngr _message;
	NavMeshPath path;
	NavMeshAgent _agent;
	public bool hasPathToFlag;

	// Use this for initialization
	void Start () {

		path = new NavMeshPath ();

		_flag = GameObject.FindGameObjectWithTag ("Flag");
		_message = GameObject.Find ("UIBuilder").GetComponent <UIBuilderMngr> ().message.GetComponent <MessageMngr> ();
		_invasionCmd = GameObject.FindGameObjectWithTag ("InvasionCommand").GetComponent <InvasionCommand> ();


		Invoke ("StartFindingPath", UnityEngine.Random.Range (1f, 2f));

		float groundHeight = GameObject.FindGameObjectWithTag ("LargestGroundPlane").transform.position.y + 0.1f;
		transform.position = new Vector3 (transform.position.x, groundHeight, transform.position.z);
	}

	void StartFindingPath ()
	{
		StartCoroutine (SearchForPath ());
	}

	// Update is called once per frame
	void Update () {
	}

	IEnumerator SearchForPath ()
	{
		while (!hasPathToFlag) {
			// Waits before each attempt; with performance 1 that is 0.4 s.
			yield return new WaitForSeconds (0.4f * Lvl.LevelInfos.performance);
			NavMesh.CalculatePath (transform.position, _flag.transform.position, NavMesh.AllAreas, path);
			// A path counts only if it is complete and has at least one corner.
			if (path.status == NavMeshPathStatus.PathComplete && path.corners.Length > 0) {
				MakeInvasionPossible ();
				yield break;
			}
		}
	}

	void MakeInvasionPossible ()
	{
		hasPathToFlag = true;
		_flag.GetComponent <AmericanFlagManager> ().MakeFlagVisibleAndClickable ();
		_invasionCmd.ShowButton ();
		// On levels above 6 no InvasionPossible message is sent.
		if (Lvl.LevelInfos.currentLevel <= 6)
		{
			BroadcastMessage ("InvasionPossible");
		}
	}
}
