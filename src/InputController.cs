using UnityEngine;
using System.Collections;

/// <summary>
/// Start subscribes to SwipeManager events, so this component must be present.
/// </summary>
[RequireComponent(typeof(SwipeManager))]

public class InputController : MonoBehaviour
{
    float speed;
    int bursts;
    public GameObject Bike;
    
    // Use this for initialization
    void Start()
    {
        // Spin rate is in degrees per second about world up, and the sign sets the direction.
        speed = -25.0f;

        SwipeManager swipeManager = GetComponent<SwipeManager>();

        // Subscribe handlers
        swipeManager.onSwipe += HandleSwipe;
        swipeManager.onLongPress += HandleLongPress;
    }

    /// <summary>
    /// Doubles the current speed for 2 seconds and then halves it back. For example, -25 flipped to
    /// 25 runs at 50, then returns to 25. A swipe during a burst keeps it doubled until 2 seconds
    /// after the last swipe, so overlapping bursts never double it twice.
    /// </summary>
    IEnumerator speedUp()
    {
        
            if (bursts++ == 0) speed *= 2.0f;
            yield return new WaitForSeconds(2f);
            if (--bursts == 0) speed /= 2.0f;
      
    }

    void Update()
    {
        Bike.transform.RotateAround(Bike.transform.position, Vector3.up, speed * Time.deltaTime);
    }

    void HandleSwipe(SwipeAction swipeAction)
    {
        if (swipeAction.direction == SwipeDirection.Up || swipeAction.direction == SwipeDirection.UpRight)
        {
            print ("move up");
        }


        else if (swipeAction.direction == SwipeDirection.Right || swipeAction.direction == SwipeDirection.DownRight)

        {
            // A right swipe acts only while speed is positive and turns it negative. A left swipe
            // does the reverse, so repeating the same swipe changes nothing.
            if (Mathf.Sign(speed) == 1)
            {

                speed *= -1;
                StartCoroutine(speedUp());

                print("move right");
            }
        }

        else if (swipeAction.direction == SwipeDirection.Down || swipeAction.direction == SwipeDirection.DownLeft)
        {
            print ("move down");
        }

        else if(swipeAction.direction == SwipeDirection.Left || swipeAction.direction == SwipeDirection.UpLeft)
        {
            if (Mathf.Sign(speed) == -1)
            {
                print("move left");
                speed *= -1;
                StartCoroutine(speedUp());
                
            }
        }
            
        
    }

    void HandleLongPress(SwipeAction swipeAction)
    {
    }
}
