/*
 * Reads left-button drags on the level selection screen and converts them into level shifts. Each
 * horizontal movement of Screen.width/22 pixels since the last anchor calls ShiftLevel once and
 * moves the anchor, so one long drag can shift several levels. A right-button press cancels the
 * drag.
 */
using UnityEngine;


public class LevelSelectionSwipe : MonoBehaviour {

	   
	private MainMenuMngr _mainMngr;
	private Vector2 firstPressPos;
	private Vector2 firstPressPosSwipe;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	private int swipeDirection;
    public bool activated;
	private bool swiping;


	void Start ()
	{
		_mainMngr = GetComponent<MainMenuMngr>();
	}
	
	void Update ()
	{
	    if (activated)
	    {
	        Swipe();
	    }
	}

	private void Swipe()
    { 
		// While the right button is held, the drag is dropped and nothing else is checked.
		if(Input.GetMouseButton(1))
		{
			swiping = false;
			return;
		}

		if (Input.GetMouseButtonDown(0))
	    {
	        firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	        firstPressPosSwipe = firstPressPos;
			swiping = true;
	    }
 
	    if (Input.GetMouseButtonUp(0))
	    {
	        swiping = false;
			swipeDirection = 0;
	    }
 
        if (swiping)
        {
			// Integer division. A 1080-pixel-wide screen gives a 49-pixel step.
			if(Mathf.Abs(firstPressPosSwipe.x - Input.mousePosition.x) >= Screen.width/22)
			{
				// 1 means the pointer moved left of the anchor, which calls ShiftLevel(false). 2
				// means it moved right, which calls ShiftLevel(true).
				int currentSwipeDirection = firstPressPosSwipe.x > Input.mousePosition.x ? 1 : 2;
				swipeDirection = currentSwipeDirection;
				secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	            firstPressPosSwipe = secondPressPos;
	            // The direction is measured from the original press, not the moving anchor. After
	            // normalizing, a y component inside ±0.4 keeps only mostly horizontal drags.
	            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
	            currentSwipe.Normalize();
	            if (currentSwipe.y > 0 && currentSwipe.x > -0.2f && currentSwipe.x < 0.2f)
	            {
	            }
	            if (currentSwipe.y < 0 && currentSwipe.x > -0.2f && currentSwipe.x < 0.2f)
	            {
	            }
	            if (currentSwipeDirection == 1 && currentSwipe.y > -0.4f && currentSwipe.y < 0.4f)
	            {
					_mainMngr.ShiftLevel(false);
	            }
	            else if (currentSwipeDirection == 2 && currentSwipe.y > -0.4f && currentSwipe.y < 0.4f)
	            {
					_mainMngr.ShiftLevel(true);
	            }
	        }
	    }
	}
}
