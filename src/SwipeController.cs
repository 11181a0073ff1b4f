using UnityEngine;

/// <summary>
/// Watches the press and release of the mouse or a touch and classifies the drag as an
/// ESwipeDirection. A drag shorter than minSwipeLength is a Tap. isLeft and isRight are true for
/// one frame after a left or right swipe; a left swipe is a drag toward smaller x.
/// </summary>
public class SwipeController : MonoBehaviour {

    public float minSwipeLength = 200f;
    public static ESwipeDirection swipeDirection;
    private Vector2 firstPressPos;

    void Update () {
        swipeDirection = ESwipeDirection.None;

        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector2 currentSwipe = secondPressPos - firstPressPos;

            if (currentSwipe.magnitude < minSwipeLength)
            {
                swipeDirection = ESwipeDirection.Tap;
                return;
            }

            // Within 30 degrees of an axis the drag is straight, otherwise diagonal.
            float x = currentSwipe.x / currentSwipe.magnitude;
            float y = currentSwipe.y / currentSwipe.magnitude;

            if (y > 0.5f && x > -0.5f && x < 0.5f) swipeDirection = ESwipeDirection.Up;
            else if (y < -0.5f && x > -0.5f && x < 0.5f) swipeDirection = ESwipeDirection.Down;
            else if (x < -0.5f && y > -0.5f && y < 0.5f) swipeDirection = ESwipeDirection.Left;
            else if (x > 0.5f && y > -0.5f && y < 0.5f) swipeDirection = ESwipeDirection.Right;
            else if (x < 0 && y > 0) swipeDirection = ESwipeDirection.UpLeft;
            else if (x > 0 && y > 0) swipeDirection = ESwipeDirection.UpRight;
            else if (x < 0) swipeDirection = ESwipeDirection.DownLeft;
            else swipeDirection = ESwipeDirection.DownRight;
        }
    }

    public static bool isLeft () {
        return swipeDirection == ESwipeDirection.Left;
    }

    public static bool isRight () {
        return swipeDirection == ESwipeDirection.Right;
    }
}
