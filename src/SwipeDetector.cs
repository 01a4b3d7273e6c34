/*
 * Turns a mouse drag or a single-finger touch into the static SwipeRight or SwipeLeft events. The
 * start and release points of each press are recorded, and Check classifies the vector between
 * them.
 */
using System;
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    public static event Action SwipeRight;
    public static event Action SwipeLeft;

    private float lastSwipeTime;
    /// <summary>
    /// Reading this property also starts a 0.1-second cooldown whenever it returns true, so it must
    /// stay last in each condition.
    /// </summary>
    private bool canSwipeAgain {
        get {
            bool can = lastSwipeTime < Time.time;
            if (can)
            { lastSwipeTime = Time.time + 0.1f; }
            return can;
        }
    }

    void Update()
		{
			//android and ios did
			Swipe ();
			SwipeMobile ();
		}

		void Check()
		{
			//create vector
			currentSwipe =new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

			// Compared as a squared length to avoid a square root; a 200-by-200 drag gives 80000,
			// which falls short of 300 pixels.
			float swipeSindroom = 300 * 300;

			if(currentSwipe.sqrMagnitude<swipeSindroom)
			{
				return;
			}

			currentSwipe.Normalize();

			// After normalizing, |y| < 0.5 keeps swipes within 30 degrees of horizontal; a drag
			// toward negative x raises SwipeRight.
			if(currentSwipe.x < 0 & currentSwipe.y > -0.5f & currentSwipe.y < 0.5f && SwipeRight != null && canSwipeAgain)
			{
				SwipeRight();
			}
			if(currentSwipe.x > 0 & currentSwipe.y > -0.5f & currentSwipe.y < 0.5f && SwipeLeft != null && canSwipeAgain)
			{
				SwipeLeft();
			}
		}

		public void Swipe()
		{
			if(Input.GetMouseButtonDown(0))
			{
				firstPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			}
			if( Input.GetMouseButtonUp(0))
			{
				secondPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				Check();
			}
		}
		public void SwipeMobile()
		{
			if(Input.touches.Length>0)
			{
				Touch t = Input.GetTouch(0);
				if(t.phase == TouchPhase.Began)
				{
					firstPressPos = new Vector2(t.position.x,t.position.y);
				}
				if(t.phase == TouchPhase.Ended)
				{
					secondPressPos = new Vector2(t.position.x,t.position.y);
					Check();
				}
			}
		}
}
