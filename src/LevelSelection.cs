/*
 * Empty component with no behaviour.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	void Start()
    {

    }
}
