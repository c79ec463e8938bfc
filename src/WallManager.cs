/*
 * Tracks the wall's pieces and their attack points for enemy targeting. Start gathers the pieces
 * by tag and collects each piece's attack points. The query methods return candidates sorted by
 * distance, and RemoveThisPieceFromWall prunes both lists and signals when the last piece falls.
 * Magnetize and Demagnetize switch which attack points count as attackable, which the attack point
 * query filters on. The loop counter i is a field shared by every method.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WallManager : MonoBehaviour {

    public bool complete;


    private GameObject _flag;
    List<GameObject> wallPieces = new List<GameObject>();

    public bool fullyDestroyed;

    FactoryMngr[] _factoryMngrs;
    
    int i;

    MessageMngr _message;
    InvasionCommand _invasionCmd;

    bool invasionPossible;

    int initWallPiecesNumber;

//  AUTOMATIC ATTACKS
    List<AttackPoint> attackPoints = new List<AttackPoint>();
    public GameObject attackPointPrefab;
    public LayerMask attackPointLayer;

    void Start () {

        
        _flag = GameObject.FindGameObjectWithTag("Flag");

        InitWallPieces();

        _message = GameObject.Find("UIBuilder").GetComponent<UIBuilderMngr>().message.GetComponent<MessageMngr>();
        _invasionCmd = GameObject.FindGameObjectWithTag("InvasionCommand").GetComponent<InvasionCommand>();

        
        GameObject[] factories = GameObject.FindGameObjectsWithTag("GringoFactory");

        _factoryMngrs = new FactoryMngr[factories.Length];

        for (i = 0; i < factories.Length; i++)
        {
            _factoryMngrs[i] = factories[i].GetComponent<FactoryMngr>();
        }

        // complete is set only after setup and is cleared as soon as any piece is removed.
        complete = true;
        
    }

    void InitWallPieces()
    {
        wallPieces.AddRange(GameObject.FindGameObjectsWithTag("WallPiece"));

        initWallPiecesNumber = wallPieces.Count;

        for (i = 0; i < wallPieces.Count; i++)
        {
            // The prefab goes to every piece in a separate first pass, before any piece's
            // InitAttackPoints runs.
            wallPieces[i].GetComponent<WallPieceManager>()._attackPointPrefab = attackPointPrefab;
        }
        
        for (i = 0; i < wallPieces.Count; i++)
        {
            attackPoints.AddRange(wallPieces[i].GetComponent<WallPieceManager>().InitAttackPoints());
        }
    }

    //GET NEAREST WALL PIECE TO CHARACTER

    public List<GameObject> GetNearestWallPiece(Vector3 gringoPosition)
    {
       // Sorting happens before filtering, so the result holds only alive pieces, nearest renderer
       // bounds center first, and is empty when none are alive.
       return wallPieces.OrderBy(go => Vector3.Distance(go.GetComponent<Renderer>().bounds.center, gringoPosition)).Where(go => go.GetComponent<WallPieceManager>().alive == true).ToList();
    }

    public List<AttackPoint> GetNearestAttackPoint(Vector3 gringoPosition)
    {
        // Only points that are untargeted and currently attackable are returned, nearest first.
        return attackPoints.OrderBy(go => Vector3.Distance(go.transform.position, gringoPosition)).Where(go => go.targeted == false && go.attackable == true).ToList();
    }

    //REMOVE THIS WALL PIECE MESH FROM WALL

    public void RemoveThisPieceFromWall(GameObject piece)
    {
        complete = false;

        wallPieces.Remove(piece);
        // The piece's attack points are dropped too, so they can no longer be handed out as
        // targets.
        for (i = 0; i < piece.GetComponent<WallPieceManager>().attackPoints.Count; i++)
        {
            attackPoints.Remove(piece.GetComponent<WallPieceManager>().attackPoints[i]);
        }
        
        // This fires once the list empties, that is, on removal of the last remaining piece.
        if (wallPieces.Count == 0)
        {
            fullyDestroyed = true;
            _message.WallDestroyed();
            GetComponent<MainManager>().TheWallIsDestroyed();
            
        }

        if(Lvl.LevelInfos.currentLevel <= 5)
        {
            // The WallPieceDestroyed message goes to this object and all its children, only while
            // the current level number is 5 or lower.
            BroadcastMessage("WallPieceDestroyed");
        }
    }


	public void MakePiecesPathObstacles () {
        for (i = 0; i < wallPieces.Count; i++)
        {
            // Dead pieces keep their current layer.
            if(wallPieces[i].GetComponent<WallPieceManager>().alive == true)
            {
                wallPieces[i].layer = 12; // 12 is NavPathObstacles
            }     
        }
    }

    public void MakePiecesNotPathObstacles()
    {
        for (i = 0; i < wallPieces.Count; i++)
        {
            if (wallPieces[i].GetComponent<WallPieceManager>().alive == true)
            {
                wallPieces[i].layer = 0; // 0 is Default
            }
        }
    }

//  ATTACK POINTS

    public void MagnetizeAttackPoints(Vector3 center, float radius)
    {
        // Every point is switched off first, so after this call only points whose colliders
        // overlap the sphere on attackPointLayer are attackable.
        for (i = 0; i < attackPoints.Count; i++)
        {
            attackPoints[i].attackable = false;
        }

        Collider[] cols = Physics.OverlapSphere(center,radius, attackPointLayer);

        for (i = 0; i < cols.Length; i++)
        {
            cols[i].gameObject.GetComponent<AttackPoint>().attackable = true;
        }
    }

    public void DemagnetizeAttackPoints()
    {
        // This restores every tracked point, undoing any earlier MagnetizeAttackPoints.
        for (i = 0; i < attackPoints.Count; i++)
        {
            attackPoints[i].attackable = true;
        }
    }
}
