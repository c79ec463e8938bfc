/*
 * Turns touch messages on this object into spawns. A tap spawns a luchador when the luchador
 * manager has one queued and a gringo otherwise, and holding one finger repeats the spawn at the
 * touch-down point. No spawn happens while a taco van is queued or touches are disabled. In levels
 * up to 6, a successful spawn is broadcast down this object's hierarchy. Drag state comes from the
 * TouchesManager on MobileRTSCam.
 */
using UnityEngine;
using UnityEngine.UI;


public class TouchActions : MonoBehaviour {

    //variables pour interface
    private MainManager _manager;
    public Image _background;
    private BoxCollider _boxCollider;
    private Animator _animator;
    private BE.TouchesManager touchManager;
    private float longTouchCooldown = 0.4f;
    private float longTouchSpawnEvery = 0.25f;
    private float longTouchTimer;
    private bool longtouching;
    private Vector3 lastHit;

    RaycastHit hit;
    public LayerMask touchInputMask;
    private LuchadorMngr _luchadorMngr;
    private TacoVanMngr _tacoVanMngr;
    public bool touchesEnabled=true;

    void Start () {
        _animator = GetComponent<Animator>();
        _manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<MainManager>();
        if (GameObject.FindGameObjectWithTag("LuchadorManager") != null)
        { _luchadorMngr = GameObject.FindGameObjectWithTag("LuchadorManager").GetComponent<LuchadorMngr>(); }
        if (GameObject.FindGameObjectWithTag("TacoVanManager") != null)
        { _tacoVanMngr = GameObject.FindGameObjectWithTag("TacoVanManager").GetComponent<TacoVanMngr>(); }
        touchManager = GameObject.Find("MobileRTSCam").GetComponent<BE.TouchesManager>();

	}

    private void FixedUpdate()
    {
        if (longtouching)
        {
            // Ends the hold when a second finger lands, all fingers lift, or a drag starts.
            if (Input.touchCount != 1 || touchManager.dragging)
            {
                longtouching = false;
                return;
            }

            longTouchTimer += Time.fixedDeltaTime;

            // With a 0.4 cooldown and 0.25 interval, the first repeat fires when the timer reaches
            // 0.65. Subtracting 0.25 then spaces later repeats 0.25 apart, so the next one comes
            // at about 0.9.
            if (longTouchTimer >= longTouchCooldown)
            {
                if (longTouchTimer >= longTouchCooldown + longTouchSpawnEvery)
                {
                    longTouchTimer -= longTouchSpawnEvery;
                   OnTouch(lastHit);//trigger the spawn
                }
            }
        }
    }

    public void OnTouchDown(Vector3 hit)
    {
        longTouchTimer = 0;
        longtouching = true;
        // Repeats reuse this touch-down position rather than later finger positions.
        lastHit = hit;
    }

    public void OnTouch(Vector3 hit)
    {
        if (touchesEnabled && !(Input.touchCount>1))
        {
            if (_tacoVanMngr != null && _tacoVanMngr.nextSpanIsTacoVan) { return; } 
            if (_luchadorMngr != null && _luchadorMngr.nextSpanIsLuchador)
            {
                bool spawned = _luchadorMngr.SpanNewLuchador(hit);
                if (spawned && Lvl.LevelInfos.currentLevel<=6)
                { BroadcastMessage("LuchadorSpawned"); } 
            }
            else
            {
                bool spawned = _manager.SpanNewGringo(hit, false);
                if (spawned && Lvl.LevelInfos.currentLevel<=6)
                { BroadcastMessage("GringoSpawned"); } 
            }

            StopAnimation();
        }
    }

    public void StopAnimation()
    {
    }

    private void DisableAnimator()
    {
        _animator.enabled=false;
    }
	
	
}
