/*
 * Tracks the health of one wall piece and handles its destruction. Damage lowers currentLife and
 * recolours a health slider. When life drops to zero or below, it disables the collider and the
 * nav obstacle, plays the destruction audio and particles, and asks WallManager to drop the piece.
 * Update then shakes the dead piece and sinks it until it is below y -5, and then deactivates it.
 * InitAttackPoints spawns twelve AttackPoint children around the bottom of the collider. Awake
 * caches components that Damage and InitAttackPoints rely on, so it must run before either is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class WallPieceManager : MonoBehaviour
{
    /// <summary>
    /// Damage subtracts from this value without clamping, so it can go below zero.
    /// </summary>
    public float currentLife;
    public float initLife = 100;

    private WallManager _wallManager;

    public Canvas _canvas;
    public Slider _healthSlider;
    public Image _sliderFillImage;
    private Color _FullHealthColor = Color.green;
    private Color _LowHealthColor = Color.red;
    public GameObject wallExplosionPrefab;
    public Transform _detritiTransform;
    public AudioSource _destroyedAudio;
    /// <summary>
    /// Stays true from Awake until life runs out. Once it is false, Update sinks the piece and
    /// Damage ignores further hits.
    /// </summary>
    public bool alive;

    public ParticleSystem _particleSystem;

    private BoxCollider _collider;
    private NavMeshObstacle _obstacle;

    public float speed = 4f;

    public List<AttackPoint> attackPoints = new List<AttackPoint>();

    /// <summary>
    /// InitAttackPoints instantiates this prefab once for each of its twelve points.
    /// </summary>
    [HideInInspector]
    public GameObject _attackPointPrefab;

    /// <summary>
    /// Set to (1, 0.75, 0) in Awake and used for the 25–50% health band.
    /// </summary>
    private Color orange;
    private float previousLife;
    private float lifePercent;

    /// <summary>
    /// Every 0.07 s the piece rotates 2.2 degrees about z, alternating direction. The first step is
    /// -2.2 and the next is +2.2, so the tilt swings between -2.2 and 0.
    /// </summary>
    private float shakeDuration = 0.07f;
    private float shakeAmount = 2.2f;
    private float shakeTimer;
    bool shakeRight;
    private Quaternion newQuaternion;


    private void Awake()
    {
        alive = true;
        _wallManager = GameObject.FindGameObjectWithTag("Manager").GetComponent<WallManager>();
        _collider = GetComponent<BoxCollider>();
        _obstacle = GetComponent<NavMeshObstacle>();
        currentLife = initLife;
        _healthSlider.maxValue = initLife;
        // UpdateUIhealth turns the slider on, so the next line must come after it to keep the
        // slider hidden at start.
        UpdateUIhealth();
        _healthSlider.gameObject.SetActive(false);
        _particleSystem.gameObject.SetActive(false);
        orange = new Color(1, 0.75f, 0, 1);
        // Places the health canvas 3 units above the collider's height.
        _canvas.transform.localPosition = new Vector3(0, GetComponent<BoxCollider>().size.y + 3, 0);
        // Detritus starts at local y -2 and is raised to just below zero when the piece is
        // destroyed.
        _detritiTransform.localPosition = new Vector3(_detritiTransform.localPosition.x, -2, _detritiTransform.localPosition.z);
    }

    /// <summary>
    /// Runs only after death. Translate uses local space, so at speed 4 a piece starting near y 0
    /// reaches the -5 threshold in about 1.25 s.
    /// </summary>
    private void Update()
    {
        if (!alive)
        {
            Shake();
            transform.Translate(0, -speed * Time.deltaTime, 0);
            if (transform.position.y <= -5)
            {
                Destroy();
            }
        }
    }

    /// <summary>
    /// The UI is refreshed before the subtraction, so the slider shows the life from before this
    /// hit. With initLife 100 and two hits of 30, it shows 100 and then 70.
    /// </summary>
    public void Damage(float damage)
    {
        UpdateUIhealth();

        if (alive)
        {
            currentLife-= damage;

            if (currentLife <= 0)
            {
                alive = false;

                // Lifts the detritus to a random local y between -0.16 and -0.09 and gives it a 0
                // or 180 degree yaw with even odds.
                _detritiTransform.localPosition = new Vector3(_detritiTransform.localPosition.x, -Random.Range(0.09f, 0.16f), _detritiTransform.localPosition.z);
                _detritiTransform.Rotate(0, Random.Range(0f, 1f) < 0.5f ? 0 : 180, 0);

                _destroyedAudio.Play();

                _wallManager.RemoveThisPieceFromWall(gameObject);

                // Turning off the collider and the obstacle removes the piece from physics and
                // navigation while it sinks.
                _collider.enabled = false;
                _obstacle.enabled = false;

                _canvas.gameObject.SetActive(false);
                _healthSlider.gameObject.SetActive(false);

                _particleSystem.gameObject.SetActive(true);
                _particleSystem.Play();
            }
        }
    }

    /// <summary>
    /// Takes no parameters, so unqualified Destroy() calls in this class resolve here rather than
    /// to Object.Destroy. It only deactivates the GameObject, after turning off carving and the
    /// obstacle.
    /// </summary>
    private void Destroy() 
    {
        _obstacle.carving = false;
        _obstacle.enabled = false;
        _healthSlider.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    private void Shake()
    {
        // The timer accumulates frame time and resets only after a flip, so flips happen at most
        // once per shakeDuration.
        if ((shakeTimer += Time.deltaTime) > shakeDuration)
        {
            if (shakeRight)
            {
                transform.Rotate(0f, 0f, shakeAmount);
                shakeRight = false;
            }
            else
            {
                transform.Rotate(0f, 0f, -shakeAmount);
                shakeRight = true;
            }

            shakeTimer = 0f;
        }
    }

    /// <summary>
    /// Lerp(0, 1, t) clamps the life ratio to 0–1. The bands are: 0.75 and up green, 0.5 and up
    /// yellow, 0.25 and up orange, anything lower red. For example, 60 of 100 gives 0.6, which is
    /// yellow.
    /// </summary>
    void UpdateUIhealth()
    {
        _healthSlider.gameObject.SetActive(true);
        _healthSlider.value = currentLife;

        lifePercent = Mathf.Lerp(0, 1, currentLife / initLife);

        if (lifePercent >= 0.75f)
        {
            _sliderFillImage.color = Color.green;
        }
        else if (lifePercent >= 0.5f)
        {
            _sliderFillImage.color = Color.yellow;
        }
        else if (lifePercent >= 0.25f)
        {
            _sliderFillImage.color = orange;
        }
        else
        {
            _sliderFillImage.color = Color.red;
        }
    }

    /// <summary>
    /// ClosestPointOnBounds uses the collider's axis-aligned world bounds, not the rotated box.
    /// </summary>
    public Vector3 GetClosestPoint(Vector3 point)
    {
        return _collider.ClosestPointOnBounds(point);
    }

    /// <summary>
    /// Every point lies on the collider's bottom face. Points 0–3 are the midpoints of its four
    /// edges. Points 4–7 sit at ±x/4 along the two z faces. Points 8–11 are the corners. Each call
    /// appends twelve more to attackPoints and returns that same list.
    /// </summary>
    public List<AttackPoint> InitAttackPoints()
    {
        BoxCollider wallCollider = GetComponent<BoxCollider>();

        Vector3[] points = new Vector3[12];
        points[0] = transform.TransformPoint(wallCollider.center + new Vector3(-wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, 0));
        points[1] = transform.TransformPoint(wallCollider.center + new Vector3(0, -wallCollider.size.y * 0.5f, wallCollider.size.z * 0.5f));
        points[2] = transform.TransformPoint(wallCollider.center + new Vector3(wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, 0));
        points[3] = transform.TransformPoint(wallCollider.center + new Vector3(0, -wallCollider.size.y * 0.5f, -wallCollider.size.z * 0.5f));
        points[4] = transform.TransformPoint(wallCollider.center + new Vector3(-wallCollider.size.x * 0.25f, -wallCollider.size.y * 0.5f, -wallCollider.size.z * 0.5f));
        points[5] = transform.TransformPoint(wallCollider.center + new Vector3(wallCollider.size.x * 0.25f, -wallCollider.size.y * 0.5f, -wallCollider.size.z * 0.5f));
        points[6] = transform.TransformPoint(wallCollider.center + new Vector3(wallCollider.size.x * 0.25f, -wallCollider.size.y * 0.5f, wallCollider.size.z * 0.5f));
        points[7] = transform.TransformPoint(wallCollider.center + new Vector3(-wallCollider.size.x * 0.25f, -wallCollider.size.y * 0.5f, wallCollider.size.z * 0.5f));
        points[8] = transform.TransformPoint(wallCollider.center + new Vector3(-wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, -wallCollider.size.z * 0.5f));
        points[9] = transform.TransformPoint(wallCollider.center + new Vector3(wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, -wallCollider.size.z * 0.5f));
        points[10] = transform.TransformPoint(wallCollider.center + new Vector3(wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, wallCollider.size.z * 0.5f));
        points[11] = transform.TransformPoint(wallCollider.center + new Vector3(-wallCollider.size.x * 0.5f, -wallCollider.size.y * 0.5f, wallCollider.size.z * 0.5f));

        for (int i = 0; i < points.Length; i++)
        {
            // Each point is parented to this piece, so it is deactivated along with it.
            AttackPoint attackPoint = Instantiate(_attackPointPrefab, transform).GetComponent<AttackPoint>();
            attackPoint.Init(points[i], this);
            attackPoints.Add(attackPoint);   
        }

        return attackPoints;
    }
}
