/*
 * Shows an enemy's health on a slider that stays hidden until the enemy's life first changes, then
 * recolors the fill by the remaining fraction on each later change. previousLife holds last
 * frame's life, so the slider and color are updated only on frames where life differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthMngr : MonoBehaviour {

	public EnemyManager _mainManager;

	Color orange;
	public Slider _healthSlider;
	public Image _fillImage;

	float previousLife;
	float lifePercent;

	// Use this for initialization
	void Start () {
		orange = new Color(1, 0.75f, 0, 1);
		_healthSlider.maxValue = _mainManager.maxLife;
		_healthSlider.gameObject.SetActive(false);
		_fillImage.color = Color.green;
		previousLife = _mainManager.maxLife;
	}

	// Update is called once per frame
	void Update () {

		// Catches the first hit from full health and resets the fill to green before the band
		// check below picks the color.
		if (previousLife == _mainManager.maxLife && _mainManager.life < previousLife)
		{
			_fillImage.color = Color.green;
		}
		if (_mainManager.life != previousLife)
		{
			_healthSlider.gameObject.SetActive(true);
			_healthSlider.value = _mainManager.life;
			// Lerp(0,1,t) clamps the ratio to 0..1; for example life 30 of maxLife 50 gives 0.6,
			// which lands in the yellow band (0.5 up to 0.75).
			lifePercent = Mathf.Lerp(0, 1, _mainManager.life / _mainManager.maxLife);
			if (lifePercent >= 0.75f)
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
