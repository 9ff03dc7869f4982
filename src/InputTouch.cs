using System;
using UnityEngine;

/// <summary>
/// Turns the pointer into touch events with its screen position: down on the press, move on each
/// frame the held pointer has moved, up on the release.
/// </summary>
public class InputTouch : MonoBehaviour
{
    public static event Action<Vector3> onTouchDown;
    public static event Action<Vector3> onTouchMove;
    public static event Action<Vector3> onTouchUp;

    private Vector3 _lastPosition;

    private void Update()
    {
        Vector3 position = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            _lastPosition = position;
            if (onTouchDown != null) onTouchDown(position);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (onTouchUp != null) onTouchUp(position);
        }
        else if (Input.GetMouseButton(0) && position != _lastPosition)
        {
            _lastPosition = position;
            if (onTouchMove != null) onTouchMove(position);
        }
    }
}
