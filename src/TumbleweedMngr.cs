/*
 * Pushes a rigidbody every frame with a force randomized around forceX and forceZ. Past x 30 or z
 * -30, it moves the body back to its start at height 0 with zero velocity and rerolls the force.
 */
using UnityEngine;

public class TumbleweedMngr : MonoBehaviour {
	private Rigidbody _body;
	public float forceX;
	public float forceZ;
	private float startX;
	private float startZ;
	private float myForceX;
	private float myForceZ;
	private float speed;

	public TumbleweedMngr() {
	}
	void Start () {
		startX=gameObject.transform.position.x;
		startZ=gameObject.transform.position.z;
		_body=gameObject.GetComponent<Rigidbody>();
		Randomize();
	}

	private void Randomize() {
		myForceX=Random.Range(forceX*0.9f,forceX*1.1f);
		// The Z range covers both signs, so the drift can go either way.
		myForceZ=Random.Range (forceZ*-1.1f,forceZ*1.1f);
		speed=Random.Range(1f,1.3f);
	}
	
	void Update () {
		_body.AddForce(myForceX*speed,0f,-myForceZ*speed);
		if(gameObject.transform.position.x>30F || gameObject.transform.position.z<-30F){
			Restart();
		}
	}

	private void Restart() {
		_body.MovePosition(new Vector3(startX,0F,startZ));
		_body.velocity = Vector3.zero;
		Randomize();
	}
}
