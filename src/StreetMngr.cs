/*
 * Sends traffic along the street. Every spawnEvery seconds it takes a random vehicle prefab from
 * the pool at _start and tells it to drive to _end at a random speed between minSpeed and
 * maxSpeed. On a level with no "lvlN_vehicles" key, the component disables itself at Start and
 * never spawns anything.
 */
using UnityEngine;
using UltimatePooling;

/// <summary>
/// Sends pooled vehicles down the street at intervals on levels that have traffic.
/// </summary>
public class StreetMngr : MonoBehaviour
{
    public GameObject[] vehiclePrefabs;
    public Transform _start;
    public Transform _end;
    public float minSpeed = 4f;
    public float maxSpeed = 8f;
    public float spawnEvery = 8f;

    float timer;

    void Start()
    {
        if (!PlayerPrefs.HasKey("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_vehicles"))
        {
            enabled = false;
        }
        // Because the timer starts full, the first vehicle appears on the first Update.
        timer = spawnEvery;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < spawnEvery)
        {
            return;
        }
        timer = 0;

        // The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
        // be chosen.
        GameObject prefab = vehiclePrefabs[Random.Range(0, vehiclePrefabs.Length)];
        GameObject vehicle = UltimatePool.spawn(prefab, _start.position, _start.rotation);
        // The float Random.Range includes both bounds, so speeds fall between 4 and 8 by default.
        vehicle.GetComponent<VehicleMngr>().StartMovement(_start.position, _end.position, Random.Range(minSpeed, maxSpeed));
    }
}
