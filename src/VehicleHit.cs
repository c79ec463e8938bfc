/*
 * Kills the parent GringoUpdate when this object collides with a moving vehicle or an enemy
 * vehicle, but only in levels whose PlayerPrefs hold a vehicles key.
 */
using UnityEngine;

public class VehicleHit : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        if(!PlayerPrefs.HasKey("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_vehicles"))
        {
            this.enabled = false;
        }
	}

    void OnCollisionEnter(Collision collider)
    {
        // Unity still sends collision callbacks to disabled scripts, so enabled is checked here.
        // Vehicle-layer hits count only once that vehicle's movement is activated.
        if(enabled && ((collider.gameObject.layer == LayerMask.NameToLayer("Vehicle") && collider.transform.GetComponentInParent<VehicleMngr>().movementActivated) ||
            collider.gameObject.layer == LayerMask.NameToLayer("EnemyVehicle")))
        {
            transform.GetComponentInParent<GringoUpdate>().Kill();
        }
    }
}
