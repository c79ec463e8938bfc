using System.Collections.Generic;
using UnityEngine;
using UltimatePooling;

/// <summary>
/// Runs the level on the object tagged Manager: spawns units from the factories, keeps the units on
/// the field, relays the invasion, the taco van lure and the wall's fall to them, and ends the level
/// once no unit is left to send and none is on the field.
/// </summary>
public class MainManager : MonoBehaviour
{
    public GameObject gringoPrefab;

    [HideInInspector] public Vector3 flagPosition;
    [HideInInspector] public bool invasionCalled;
    [HideInInspector] public bool magnetActivated;
    [HideInInspector] public MagnetMngr _activatedMagnet;

    List<GameObject> gringos = new List<GameObject>();
    int lostGringos;
    bool levelEnded;
    bool levelWon;

    WallManager _wallManager;
    AmericanFlagManager _flagManager;
    LevelMngr _levelMngr;
    GringoIndicatorManager _gringoIndicator;
    LuchadorMngr _luchadorMngr;
    TacoVanMngr _tacoVanMngr;

    void Start()
    {
        _wallManager = GetComponent<WallManager>();
        _levelMngr = GetComponent<LevelMngr>();
        _flagManager = GameObject.FindGameObjectWithTag("Flag").GetComponent<AmericanFlagManager>();
        flagPosition = _flagManager.transform.position;
        _gringoIndicator = GameObject.Find("GringoIndicator").GetComponent<GringoIndicatorManager>();
        _luchadorMngr = GameObject.FindGameObjectWithTag("LuchadorManager").GetComponent<LuchadorMngr>();
        _tacoVanMngr = GameObject.FindGameObjectWithTag("TacoVanManager").GetComponent<TacoVanMngr>();

        // The indicators read their stocks one frame in, so the bonus is added after that.
        Invoke("AddAdBonus", Time.deltaTime * 2);
    }

    /// <summary>
    /// A watched ad saves "bonus" (M, L or T) for "bonusLevel"; that level starts with one more unit,
    /// luchador or taco van, and the bonus is used up.
    /// </summary>
    void AddAdBonus()
    {
        if (PlayerPrefs.GetInt("bonusLevel") != Lvl.LevelInfos.currentLevel)
        {
            return;
        }

        switch (PlayerPrefs.GetString("bonus"))
        {
            case "M": _gringoIndicator.AddGringo(); break;
            case "L": _luchadorMngr.AddLuchador(); break;
            case "T": _tacoVanMngr.AddTacoVan(); break;
        }
        PlayerPrefs.SetString("bonus", "X");
        PlayerPrefs.SetInt("bonusLevel", 0);
    }

    public bool SpanNewGringo(Vector3 hit, bool automatic)
    {
        if (!_gringoIndicator.SubGringo())
        {
            GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();
            return false;
        }

        GameObject go = UltimatePool.spawn(gringoPrefab, hit, Quaternion.identity);
        if (go == null)
        {
            return false;
        }
        AddMexieToArray(go, hit);

        GringoUpdate gringo = go.GetComponent<GringoUpdate>();
        gringo._manager = this;
        gringo._flagManager = _flagManager;
        gringo._wallManager = _wallManager;
        gringo.Initialize(hit, flagPosition);
        return true;
    }

    public void AddMexieToArray(GameObject go, Vector3 hit)
    {
        if (!gringos.Contains(go))
        {
            gringos.Add(go);
        }
    }

    public void DisableGringoBeforeDying(GameObject go)
    {
        lostGringos++;
        LeaveField(go);
    }

    public void DestroyGringo(GameObject go)
    {
        UltimatePool.despawn(go);
        LeaveField(go);
    }

    void LeaveField(GameObject go)
    {
        gringos.Remove(go);
        CheckLevelEnd();
    }

    List<GringoUpdate> LiveGringos()
    {
        List<GringoUpdate> live = new List<GringoUpdate>();
        foreach (GameObject go in gringos)
        {
            GringoUpdate g = go.GetComponent<GringoUpdate>();
            if (g.state != GringoUpdate.GringoState.dying)
            {
                live.Add(g);
            }
        }
        return live;
    }

    public void TellGringosToInvadeMurica(Vector3 flag)
    {
        invasionCalled = true;
        flagPosition = flag;
        foreach (GringoUpdate g in LiveGringos())
        {
            g.InvadeMurica();
        }
    }

    public void TellGringosToStopInvasion()
    {
        invasionCalled = false;
        foreach (GringoUpdate g in LiveGringos())
        {
            g.Idleize(true);
        }
    }

    public void MagnetActivated(MagnetMngr magnet)
    {
        magnetActivated = true;
        _activatedMagnet = magnet;
        _wallManager.MagnetizeAttackPoints(magnet.transform.position, magnet.rayOfAction);
        IdleizeForNewTarget();
    }

    public void MagnetDeactivated(MagnetMngr magnet)
    {
        if (_activatedMagnet != magnet)
        {
            return;
        }
        magnetActivated = false;
        _activatedMagnet = null;
        _wallManager.DemagnetizeAttackPoints();
        IdleizeForNewTarget();
    }

    // Units on their way to the flag keep going; the others pick their target again.
    void IdleizeForNewTarget()
    {
        foreach (GringoUpdate g in LiveGringos())
        {
            if (g.state != GringoUpdate.GringoState.invading)
            {
                g.Idleize(true);
            }
        }
    }

    public void TheWallIsDestroyed()
    {
        foreach (GringoUpdate g in LiveGringos())
        {
            g.TheWallWasDestroyed();
        }
        _levelMngr.WallDestroyed();
    }

    void CheckLevelEnd()
    {
        if (levelEnded || _gringoIndicator.currentGringos > 0 || gringos.Count > 0)
        {
            return;
        }
        levelEnded = true;

        int objective = PlayerPrefs.GetInt("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_minBorderMexies");
        levelWon = _flagManager.gringosReachedFlag >= objective;
        if (levelWon && lostGringos == 0)
        {
            _levelMngr.AllMexiesReachedFlag();
        }

        // The tutorial levels answer LevelIsCompleted with LevelCompleted when they are ready.
        if (Lvl.LevelInfos.currentLevel <= 6)
        {
            BroadcastMessage("LevelIsCompleted");
        }
        else
        {
            LevelCompleted();
        }
    }

    public void LevelCompleted()
    {
        GameObject panel = GameObject.Find("UIBuilder").GetComponent<UIBuilderMngr>().levelCompletedPanel;
        panel.SetActive(true);
        LevelCompletedPanelMngr panelMngr = panel.GetComponent<LevelCompletedPanelMngr>();
        if (levelWon)
        {
            panelMngr.ShowVictory(_levelMngr.LevelCompleted());
        }
        else
        {
            panelMngr.ShowDefeat();
        }
    }
}
