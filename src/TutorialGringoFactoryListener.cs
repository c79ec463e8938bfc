/*
 * Relays named Unity messages such as GringoSpawned or LuchadorSpawned to the TutorialMngr found
 * by the TutorialManager tag. Each handler calls the matching manager method, except that
 * GringoHasReachedFlag maps to GringoReachedFlag.
 */
using UnityEngine;

public class TutorialGringoFactoryListener : MonoBehaviour {
	private TutorialMngr _mngr;
	

	// Use this for initialization
	void Start () {
        // The lookup runs once in Start, so a TutorialManager created later is not picked up.
        if(GameObject.FindGameObjectWithTag("TutorialManager") != null) 
		    _mngr =GameObject.FindGameObjectWithTag("TutorialManager").GetComponent<TutorialMngr>();
	}
	
	void GringoSpawned() {
		_mngr.GringoSpawned();
	}

    void InvasionPossible()
    {
        _mngr.InvasionPossible();
    }

    void EnemyKilled()
    {
        _mngr.EnemyKilled();
    }
    void InvasionCalled()
    {
        _mngr.InvasionCalled();
    }
    void InvasionEnded()
    {
        _mngr.InvasionEnded();
    }
    void LevelIsCompleted()
    {
        _mngr.LevelIsCompleted();
    }
    void GringoHasReachedFlag()
    {
        _mngr.GringoReachedFlag();
    }
    void WallPieceDestroyed()
    {
        _mngr.WallPieceDestroyed();
    }

    void LuchadorSpawned()
    {
        _mngr.LuchadorSpawned();
    }
    void LuchadorPrepared()
    {
        _mngr.LuchadorPrepared();
    }
    void TacoVanSpawned()
    {
        _mngr.TacoVanSpawned();
    }
    void TacoVanPrepared()
    {
        _mngr.TacoVanPrepared();
    }
}
