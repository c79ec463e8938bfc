using UnityEngine;

/// <summary>
/// Turns a world-space canvas toward the main camera every frame.
/// </summary>
public class WorldSpaceCanvasRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Throws if no camera is tagged MainCamera.
	    transform.LookAt(Camera.main.transform);
    }
}
