/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class GunScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
