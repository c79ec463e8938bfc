/*
 * On each Fire 1 press, fires a pooled bullet from the weapon's position along its forward axis
 * and schedules the bullet's despawn after bulletLifetime seconds.
 */
using UnityEngine;
using UltimatePooling;

public class Weapon : MonoBehaviour {

    public GameObject bullet;
    public float bulletLifetime = 3f;
    public float bulletSpeed = 20f;

	void Start () {
        // Without a bullet prefab the component disables itself, so Update never runs.
        if (bullet == null) { this.enabled = false; }
	}
	
	void Update () {
		if(Input.GetButtonDown("Fire 1")){
            GameObject o = UltimatePool.spawn(bullet, transform.position, Quaternion.identity);
            applyBulletForce(o);

            UltimatePool.despawn(o, bulletLifetime);
		}
    }

    // Sends the shot forward from the weapon at bulletSpeed.
    void applyBulletForce(GameObject g){
        g.GetComponent<Rigidbody>().velocity = transform.forward * bulletSpeed;
    }
}
