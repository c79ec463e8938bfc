using UnityEngine;
using UnityEngine.UI;
using UltimatePooling;

/// <summary>
/// A pooled sign above a unit showing what it is heading for; it follows the unit for a moment and
/// goes back to the pool.
/// </summary>
public class MexieTargetIndicator : MonoBehaviour
{
    public enum TargetIndicatorType { Attack, TacoVan, Usa, QuestionMark, FlagReached }

    /// <summary>
    /// One sprite per TargetIndicatorType, in the enum's order.
    /// </summary>
    public Sprite[] sprites;
    public Image _image;
    public float showTime = 1.5f;
    public float height = 5.7f;

    Transform _target;
    float timer;

    public void Init(Transform target, TargetIndicatorType type)
    {
        _target = target;
        _image.sprite = sprites[(int)type];
        timer = 0;
    }

    void Update()
    {
        if (_target != null)
        {
            transform.position = _target.position + Vector3.up * height;
        }

        timer += Time.deltaTime;
        if (timer > showTime)
        {
            _target = null;
            UltimatePool.despawn(gameObject);
        }
    }
}
