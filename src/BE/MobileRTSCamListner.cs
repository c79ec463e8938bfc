/*
 * Callback contract for pointer input: touch, drag and long-press events each pass a Ray, and the
 * mouse wheel passes a float.
 */
using UnityEngine;

namespace BE
{
    public interface MobileRTSCamListner
    {
        void OnTouchDown(Ray ray);
        void OnTouchUp(Ray ray);
        void OnTouch(Ray ray);

        void OnDragStart(Ray ray);
        void OnDragEnd(Ray ray);
        void OnDrag(Ray ray);
        void OnLongPress(Ray ray);
        void OnMouseWheel(float fValue);
    }
}
