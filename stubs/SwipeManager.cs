// Stand-in for the touch-input kit's SwipeManager and TouchCreator (not the kit): swipes and long presses read from the touches.
using System;
using UnityEngine;

public enum SwipeDirection { Up, UpRight, Right, DownRight, Down, DownLeft, Left, UpLeft }

public class SwipeAction
{
    public SwipeDirection direction;
}

public class TouchCreator { }

public class SwipeManager : MonoBehaviour
{
    public float minSwipeLength = 50f;
    public float longPressTime = 0.5f;
    public Action<SwipeAction> onSwipe;
    public Action<SwipeAction> onLongPress;
    int fingerId = -1;
    Vector2 startPosition;
    float startTime;
    bool longPressSent;

    void Update()
    {
        foreach (Touch touch in InputHelper.GetTouches())
        {
            if (touch.phase == TouchPhase.Began)
            {
                fingerId = touch.fingerId;
                startPosition = touch.position;
                startTime = Time.time;
                longPressSent = false;
            }
            else if (touch.fingerId != fingerId)
            {
                continue;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                fingerId = -1;
                Vector2 move = touch.position - startPosition;
                if (move.magnitude >= minSwipeLength && onSwipe != null) onSwipe(new SwipeAction { direction = DirectionOf(move) });
            }
            else if (!longPressSent && Time.time - startTime >= longPressTime && (touch.position - startPosition).magnitude < minSwipeLength)
            {
                longPressSent = true;
                if (onLongPress != null) onLongPress(new SwipeAction());
            }
        }
    }

    /// <summary>One of eight 45-degree sectors, clockwise from screen up.</summary>
    static SwipeDirection DirectionOf(Vector2 move)
    {
        int sector = (int)Math.Round(Math.Atan2(move.x, move.y) * 180.0 / Math.PI / 45.0);
        return (SwipeDirection)((sector + 8) % 8);
    }
}
