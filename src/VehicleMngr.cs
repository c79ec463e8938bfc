/*
 * Drives a pooled vehicle along a NavMeshAgent path. StartMovement places the vehicle, randomizes
 * its speed and starts a fade-in. Update then fades it in, cruises while periodically matching the
 * speed of any vehicle ahead, and fades it out near the destination before despawning it to the
 * pool. The dying flag takes precedence over entering in choosing the phase, alphaTimer restarts
 * at each fade, and nothing in Update runs until movementActivated is set.
 */
using UnityEngine;
using UnityEngine.AI;

using UltimatePooling;

[RequireComponent(typeof(NavMeshAgent))]

public class VehicleMngr : MonoBehaviour {

    StreetMngr _streetMngr;
    NavMeshAgent _agent;

    public LayerMask _layer;

    public bool movementActivated = false;

    float _speed;
    Vector3 _initPos;
    Vector3 _destination;
    public bool entering = false;
    public bool dying = false;

    float vanishTime = 1;

    

    float alpha;
    float alphaTimer;

    Color color;

    float vanishSpace;

    float vehiclesCheckEvery = 0.2f;
    float vehiclesCheckTimer;

    // Use this for initialization
    void Start () {

        _agent = GetComponent<NavMeshAgent>();

        // Only an activated vehicle is made fully transparent here; the stored color lets later
        // fades change just its alpha.
        if(movementActivated)
        {
            color = transform.GetComponentInChildren<MeshRenderer>().material.color;

            color.a = 0;

            transform.GetComponentInChildren<MeshRenderer>().material.color = color;
        }
    }

    public void StartMovement(Vector3 position, Vector3 destination, float speed)
    {

        movementActivated = true;

        // Start is rerun because movementActivated is now true, which fetches the agent and clears
        // the mesh alpha even if Unity already ran Start earlier.
        Start();

        // The speed varies by up to 5% either way, so a speed of 10 gives something from 9.5 to
        // 10.5.
        _speed = Random.Range(speed * 0.95f, speed * 1.05f);


        _destination = destination;
        _initPos = position;

        transform.position = position;

        transform.LookAt(destination);

        _agent.speed = _speed;
        _agent.SetDestination(_destination);


        GetComponent<AudioSource>().enabled = true;
        
        StartAppearing();
    }

    void StartAppearing()
    {
        alpha = 0;
        alphaTimer = 0;
        entering = true;
    }
	
	// Update is called once per frame
	void Update () {

        if(movementActivated)
        {
            if(dying == true)
            {
                alphaTimer += Time.deltaTime;

                if (alpha > 0)
                {
                    alpha = Mathf.Lerp(1, 0, alphaTimer / vanishTime);

                    color.a = alpha;

                    transform.GetComponentInChildren<MeshRenderer>().material.color = color;
                }
                else
                {
                    Destroy();
                }
            }
            else if (entering == true)
            {
                alphaTimer += Time.deltaTime;

                if (alpha < 1)
                {
                    alpha = Mathf.Lerp(0, 1, alphaTimer / vanishTime);

                    color.a = alpha;

                    transform.GetComponentInChildren<MeshRenderer>().material.color = color;

                    // vanishSpace ends up as the distance covered during the fade-in, and the
                    // fade-out starts that same distance short of the destination. A vehicle that
                    // moved 4 units while appearing begins vanishing 4 units from its goal.
                    vanishSpace = Vector3.Distance(transform.position, _initPos);
                }
                else
                {
                    entering = false;
                }
            }
            else
            {
                vehiclesCheckTimer += Time.deltaTime;

                if(vehiclesCheckTimer > vehiclesCheckEvery)
                {
                    // CheckVehiclesAhead resets the timer, so this runs about every 0.2 seconds.
                    CheckVehiclesAhead();
                }
                

                if(Vector3.Distance(transform.position, _destination) < vanishSpace)
                {
                    VanishOut();
                }
            }
            
        }     	
	}

    void VanishOut()
    {
        dying = true;
        GetComponent<AudioSource>().enabled = true;

        alpha = 1;
        alphaTimer = 0;
        
    }

    void Destroy()
    {
        dying = false;
        entering = false;

        UltimatePooling.UltimatePool.despawn(gameObject);
    }

    void CheckVehiclesAhead()
    {
        vehiclesCheckTimer = 0;

        Vector3 rayOrigin = transform.position;

        // The ray spans the distance the agent would cover in two seconds at its current velocity;
        // at 5 units per second it reaches 10 units ahead.
        Vector3 ray = _agent.velocity * 2;

        RaycastHit hit;

        if(Physics.Raycast(rayOrigin, ray,out hit,ray.magnitude,_layer))
        {
            // On a hit, this vehicle adopts the speed of the one in front.
            _speed = hit.collider.GetComponentInParent<VehicleMngr>()._speed;
            _agent.speed = _speed;
            
        }
    }
}
