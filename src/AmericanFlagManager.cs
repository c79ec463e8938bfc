using UnityEngine;

/// <summary>
/// The flag behind the wall: hidden until a factory finds a way to it, then counts the units that
/// reach it.
/// </summary>
public class AmericanFlagManager : MonoBehaviour
{
    /// <summary>
    /// While true (set by the tutorial) arrivals are not counted.
    /// </summary>
    public bool lockDeactivated;
    public int gringosReachedFlag;

    MeshRenderer _renderer;
    Collider _collider;

    void Start()
    {
        _renderer = GetComponentInChildren<MeshRenderer>();
        _collider = GetComponent<Collider>();
        _renderer.enabled = false;
        _collider.enabled = false;
    }

    public void MakeFlagVisibleAndClickable()
    {
        _renderer.enabled = true;
        _collider.enabled = true;
    }

    public void GringoReachedFlag()
    {
        if (!lockDeactivated)
        {
            gringosReachedFlag++;
        }

        GameObject.Find("UsaIndicator").GetComponent<UsaIndicatorMngr>().UpdateUi(gringosReachedFlag);

        if (Lvl.LevelInfos.currentLevel <= 6)
        {
            BroadcastMessage("GringoHasReachedFlag");
        }
    }
}
