/*
 * Turns a tap on a level icon into a level selection. The press must start on the collider while
 * activated is true, and be released without the pointer leaving it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorTouch : MonoBehaviour
{
    public LevelIndicatorMngr _mngr;
    public bool activated;
    private bool touched;


    private void OnMouseDown()
    {
        if (activated)
        {
            touched = true;
        }
    }
    private void OnMouseExit()
    {
        // Dragging off the icon cancels the pending tap.
        touched = false;
    }

    private void OnMouseUp()
    {
        if (touched)
        {
            touched = false;
            GameObject.Find("MenuManager").GetComponent<MainMenuMngr>().LevelSelected(_mngr.level);
        }
    }
}
