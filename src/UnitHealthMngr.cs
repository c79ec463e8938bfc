/*
 * Mirrors a GringoUpdate's life on a UI slider and tints the slider's fill from green through
 * yellow and orange to red as the share of maxLife left drops. The slider's range is set once in
 * Start, and the bar is refreshed only on frames where life has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitHealthMngr : MonoBehaviour {

    public GringoUpdate _mainManager;

    Color orange;

    public Slider _healthSlider;
    public Image _fillImage;

    float previousLife;
    float lifePercent;

    // Use this for initialization
    void Start () {
        orange = new Color(1,0.75f,0,1);
        _healthSlider.maxValue = _mainManager.maxLife;
        _fillImage.color = Color.green;
	}
	
	// Update is called once per frame
	void Update () {
	    if(_mainManager.life != previousLife)
        {
            _healthSlider.value = _mainManager.life;
            // Mathf.Lerp clamps its factor, so this is life over maxLife held to 0..1. For
            // example, 60 of 100 gives 0.6, which lands in the yellow band.
            lifePercent = Mathf.Lerp(0,1,_mainManager.life / _mainManager.maxLife);
            
            if(lifePercent >= 0.75f)
            {
                _fillImage.color = Color.green;
            }
            else if (lifePercent >= 0.5f)
            {
                _fillImage.color = Color.yellow;
            }
            else if (lifePercent >= 0.25f)
            {
                _fillImage.color = orange;
            }
            else
            {
                _fillImage.color = Color.red;
            }
        }
     

        previousLife = _mainManager.life;
    }
}
