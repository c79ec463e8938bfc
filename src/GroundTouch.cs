/*
 * Places a taco van where the ground is touched, but only from level 4, only while the taco van
 * manager marks the next spawn as a taco van, and only when the touch is more than 14 units from
 * the flag and from every gringo factory.
 */
using UnityEngine;

public class GroundTouch : MonoBehaviour
{
    GameObject _flag;
    GameObject[] _factory;
    float minimumDistanceFromFlag = 14.0f;
 
    TacoVanMngr _tacoVanMngr;

    float nearestDistance;

    public bool touchesEnabled = false;

    void Start()
    {
        // Flag, factories and manager are looked up once by tag.
        _flag = GameObject.FindGameObjectWithTag("Flag");
        _factory = GameObject.FindGameObjectsWithTag("GringoFactory");
        _tacoVanMngr = GameObject.FindGameObjectWithTag("TacoVanManager").GetComponent<TacoVanMngr>();

        if( Lvl.LevelInfos.currentLevel >= 4)
        {
            touchesEnabled = true;
        }
    }

    public void OnTouch(Vector3 hit)
    {
        if( touchesEnabled &&
            _tacoVanMngr != null &&
            _tacoVanMngr.nextSpanIsTacoVan )
        {
            // The smallest distance decides; e.g. flag 20 away and a factory 10 away gives 10, so
            // the van is not placed.
            nearestDistance = Vector3.Distance(hit, _flag.transform.position );

            for( int i = 0; i < _factory.Length; ++i )
            {
                nearestDistance = Mathf.Min( nearestDistance, Vector3.Distance( hit, _factory[i].transform.position ) );
            }

            if( nearestDistance > minimumDistanceFromFlag )
            {
                // SpanNewTacoVan tells the tutorial itself that the van was placed.
                _tacoVanMngr.SpanNewTacoVan( hit );
            }
        }
    }
}
