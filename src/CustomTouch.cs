using System;
using UnityEngine;

/// <summary>
/// Turns the pointer into game input: a press gives its screen position, and a release within
/// 0.3 s and at least 100 px from the press gives the swipe vector.
/// </summary>
public class CustomTouch : MonoBehaviour
{
    public static event Action<Vector2> DownEventDispatcher;
    public static event Action<Vector2> SwipeEventDispatcher;

    const float SWIPE_TIME = 0.3f;
    const float SWIPE_DISTANCE = 100;

    Vector2 downPosition;
    float downTime;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            downPosition = Input.mousePosition;
            downTime = Time.time;
            DownEventDispatcher?.Invoke(downPosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 swipe = (Vector2)Input.mousePosition - downPosition;
            if (Time.time - downTime <= SWIPE_TIME && swipe.magnitude >= SWIPE_DISTANCE)
            {
                SwipeEventDispatcher?.Invoke(swipe);
            }
        }
    }
}
