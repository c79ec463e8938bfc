/*
 * Runs a magnet that touches switch on and off. Each change tells MainManager and starts a
 * one-second rise or fall of _adTransform between its starting position and a point two units
 * above it. Update drives that motion and spins the object faster while it is active. When Damage
 * drains life to zero, Update fades the object out and removes it half a second later.
 */
using UnityEngine;

public class MagnetMngr : MonoBehaviour 
{
    public float rayOfAction = 5f;

	public MeshRenderer mesh;
	public GameObject effectCylinder;
	private GameObject _effectCylinder;

	private Transform _camTransform;
	public Transform _adTransform;

	private MainManager _mexieManager;
	public AudioSource _activatedSound;
	public AudioSource _deactivatedSound;

	public float maxLife;
	public float life;

	private bool activated;

	private bool goingUp;
	private bool goingDown;

	private float movementTime = 1;
	private float movementDistance = 2;
	private float movementSpeed = 4;
	private float movementTimer;

	private Vector3 restPos;
	private Vector3 activePos;

	private float coolDownTime = 0.5f;
	private float coolDownTimer = 0.5f;

	private bool disappearing;
	private float disappearTime = 0.5f;
	private float disappearTimer;

	private float deactivatedRotation = 40;

	private float activatedRotation = 75;

	private Color color;
	// Use this for initialization
	void Awake () 
	{
		_camTransform = GameObject.Find("MobileRTSCam").GetComponent<Transform>();
		_mexieManager = GameObject.FindGameObjectWithTag("Manager").GetComponent<MainManager>();
		_effectCylinder = transform.Find("EffectCylinder").gameObject;
      
        _effectCylinder.SetActive(false);

        life = maxLife;
        restPos = _adTransform.position;
		activePos = new Vector3(restPos.x,restPos.y+movementDistance,restPos.z);

		activated = false;
		// Starts past the cooldown so the first OnTouch is accepted at once.
		coolDownTimer = coolDownTime + 1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		coolDownTimer += Time.deltaTime;
		movementTimer += Time.deltaTime;

		if(disappearing)
		{
			disappearTimer += Time.deltaTime;
			if(disappearTimer >= disappearTime)
			{
				DestroyMe();
				return;
			}
			// Shifts effectCylinder down by a step that grows each frame, while the mesh alpha
			// falls from 1 to 0 over disappearTime.
			effectCylinder.transform.Translate(0,-disappearTimer*0.9f,0);
			color = mesh.material.color;
			color.a = Mathf.Lerp(1,0,disappearTimer/disappearTime);
			mesh.material.color = color;
		}
		else
		{
			if(goingUp)
			{
				// A speed of 4 over a distance of 2 reaches a fraction of 1 at 0.5 s; at 0.25 s
				// dist is 1 and the position is halfway. Vector3.Lerp clamps values above 1, so
				// the object holds at the end until movementTimer passes movementTime and the flag
				// is cleared.
				if(movementTimer <= movementTime)
				{
					float dist = movementTimer * movementSpeed;

					float percentage = dist / movementDistance;

					_adTransform.position = Vector3.Lerp(restPos,activePos, percentage);
				}
				else
				{
					movementTimer = 0;
					goingUp = false;
				}
			}
			else if(goingDown)
			{
				if(movementTimer <= movementTime)
				{
					float dist = movementTimer * movementSpeed;

					float percentage = dist / movementDistance;

					_adTransform.position = Vector3.Lerp(activePos, restPos, percentage);
				}
				else
				{
					movementTimer = 0;
					goingDown = false;
				}
			}

			if(activated)
			{
				// Degrees per second around the vertical axis: 75 while active, 40 otherwise.
				_adTransform.Rotate(0,activatedRotation*Time.deltaTime,0);
			}	
			else
			{
				_adTransform.Rotate(0,deactivatedRotation*Time.deltaTime,0);
			}
		}
	}

	public void OnTouch()
	{
		// Ignores touches within 0.5 s of the last Activate or Deactivate, since both of them
		// reset coolDownTimer.
		if(coolDownTimer <= coolDownTime)
			return;
		
		if(!activated)//Activating
			Activate();
		else//Deactivating
			Deactivate(true);
	}

	public void Activate()
	{
		activated = true;
		_activatedSound.Play();
		_mexieManager.MagnetActivated(this);
        _effectCylinder.SetActive(true);
        
        goingUp = true;
        goingDown = false;

		coolDownTimer = 0;
		movementTimer = 0;
	}

	public void Deactivate(bool playSound)
	{
		activated = false;

		if(playSound)
			_deactivatedSound.Play();
		
		_mexieManager.MagnetDeactivated(this);
         _effectCylinder.SetActive(false);
       
        goingDown = true;

		coolDownTimer = 0;
		movementTimer = 0;
	}

	void Kill()
	{
		disappearing = true;
		_mexieManager.MagnetDeactivated(this);

		transform.Find("ObjectiveForEnemies").gameObject.SetActive(false);
		transform.Find("Pole").gameObject.SetActive(false);
		// Disabling the collider stops further hits while the fade in Update runs.
		GetComponent<BoxCollider>().enabled = false;
	}

	void DestroyMe()
	{
		DestroyImmediate(gameObject);
	}

	public bool Damage(float dmg)
	{
		life -= dmg;
		// Returns true whenever life is at or below zero, and each such call schedules Kill 0.05 s
		// later.
		if(life <= 0)
		{
			Invoke("Kill", 0.05f);
			return true;
		}
		return false;
	}
}
