/*
 * Follows a target from behind: each LateUpdate eases the camera's yaw and height toward the
 * target's, places it distance units behind along the eased yaw, and aims it at the target;
 * nothing happens without a target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class smoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate () {
		if (!target)
			return;
			
		float wantedAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// damping times frame time is the fraction closed per frame, e.g. 3 × 0.02 moves 6% of the
		// remaining angle.
		currentAngle = Mathf.LerpAngle (currentAngle, wantedAngle, rotationDamping * Time.deltaTime);
		
		currentHeight  = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		Quaternion currentRotation = Quaternion.Euler (0, currentAngle, 0);
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.position = new Vector3 (transform.position.x,currentHeight,transform.position.z);

		transform.LookAt (target);
	}
}
