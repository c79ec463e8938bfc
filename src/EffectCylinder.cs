using UnityEngine;

public class EffectCylinder : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Only the camera's yaw is kept, so the cylinder stays upright while turning to face it.
		Quaternion transformRotation = transform.rotation;
		transformRotation.eulerAngles = new Vector3 (0, Camera.main.transform.rotation.eulerAngles.y, 0);
		transform.rotation = transformRotation;
	}
}
