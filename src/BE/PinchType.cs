/*
 * Pinch gesture kinds: None is -1, and Max is 3, the count of Zoom, Rotate and Up.
 */
using UnityEngine;

namespace BE
{
    public enum PinchType
    {
        None = -1,
        Zoom = 0,
        Rotate,
        Up,
        Max
    }
}
