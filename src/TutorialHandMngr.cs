/*
 * Places a tutorial hand marker within the canvas tagged UI. IndicateThis makes it track a world
 * object each frame through the main camera. IndicateThisUI places it once at a canvas point, and
 * FollowUI has Update re-place it at a UI target every frame. The uiSpace and uiFollow flags pick
 * the mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandMngr : MonoBehaviour {
	private RectTransform _UItransform;
	private GameObject _target;
	private bool uiSpace=false;
	private bool uiFollow=false;
    private bool pointUp;
    private bool flipVertical;

	public TutorialHandMngr() {
	}
	// Use this for initialization
	void Start () {
        _UItransform = GameObject.FindGameObjectWithTag("UI").GetComponent<RectTransform>();
	}
	// Update is called once per frame
	void Update () {
		if(!uiSpace)
        {
            Follow();
        }
        else if (uiSpace && uiFollow && _target != null)
        {
            IndicateThisUI(_target.GetComponent<RectTransform>().localPosition, pointUp);
        }
	}

	public void IndicateThis(GameObject target) {
		uiSpace=false;
		_target=target;
	}

	public void IndicateThisUI(Vector2 point, bool pointUp){
		uiSpace=true;
        gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(Vector3.zero);
        // Rotation is reset first so the turns don't pile up. Pointing up turns 90 about Z,
        // otherwise 180 about X and Z, and flipVertical adds 180 about Y.
        gameObject.GetComponent<RectTransform>().Rotate((pointUp)? 0 : 180, (flipVertical)? 180 : 0, (pointUp)?90 : 180);

        gameObject.GetComponent<RectTransform>().localPosition = point;

	}

	private void Follow() {
		Vector2 viewportPoint=Camera.main.WorldToViewportPoint(_target.transform.position) ;
		// Maps viewport 0..1 to a canvas centred on its pivot. For example, x 0.75 on a 1920-wide
		// canvas gives 1440 - 960 = 480.
		Vector2 localPoint=new Vector2(viewportPoint.x*_UItransform.sizeDelta.x-_UItransform.sizeDelta.x*0.5f, viewportPoint.y*_UItransform.sizeDelta.y-_UItransform.sizeDelta.y*0.5f) ;
        gameObject.GetComponent<RectTransform>().localPosition = localPoint;
	}

	public void FollowUI(GameObject target,bool pointUp,bool flipVertical) {
		transform.rotation.eulerAngles.Set(0,0,0);
		uiSpace=true;
		uiFollow=true;
		this.pointUp=pointUp;
		_target=target;
        this.flipVertical = flipVertical;
	}
}
