using UnityEngine;

/// <summary>
/// A spot at the foot of a wall piece where one unit at a time can stand and attack it.
/// </summary>
public class AttackPoint : MonoBehaviour
{
    public bool targeted;
    public bool attackable = true;
    public WallPieceManager _wallPiece;

    public void Init(Vector3 position, WallPieceManager piece)
    {
        transform.position = position;
        _wallPiece = piece;
        targeted = false;
        attackable = true;
    }
}
