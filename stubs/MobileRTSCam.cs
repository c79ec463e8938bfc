// Stand-in for BE's MobileRTSCam camera controller: each frame it turns the pointer into calls on
// its listener (press, tap, drag, wheel), pans its camera inside the X/Z limits and zooms.
using UnityEngine;

namespace BE
{
    public class MobileRTSCam : MonoBehaviour
    {
        public static MobileRTSCam instance;
        public MobileRTSCamListner Listner;
        public float zoomMin = 4, zoomMax = 30, zoomSpeed = 1;
        public float XMin = -50, XMax = 50, ZMin = -50, ZMax = 50;
        public float dragThreshold = 10;
        Vector3 pressedAt, lastPointer;
        bool dragging;

        void Awake() { instance = this; }

        Camera Cam => Camera.main;

        public void SetCameraZoom(float size)
        {
            if (Cam != null) Cam.orthographicSize = Mathf.Clamp(size, zoomMin, zoomMax);
        }

        void Update()
        {
            Camera cam = Cam;
            if (cam == null || Listner == null) return;
            Vector3 p = Input.mousePosition;
            Ray ray = cam.ScreenPointToRay(p);
            if (Input.GetMouseButtonDown(0))
            {
                pressedAt = lastPointer = p;
                dragging = false;
                Listner.OnTouchDown(ray);
            }
            else if (Input.GetMouseButton(0))
            {
                if (!dragging && (p - pressedAt).magnitude > dragThreshold)
                {
                    dragging = true;
                    Listner.OnDragStart(ray);
                }
                if (dragging && p != lastPointer)
                {
                    Vector3 from = cam.ScreenPointToRay(lastPointer).origin, to = ray.origin;
                    Vector3 pos = transform.position - (to - from);
                    transform.position = new Vector3(Mathf.Clamp(pos.x, XMin, XMax), pos.y, Mathf.Clamp(pos.z, ZMin, ZMax));
                    Listner.OnDrag(cam.ScreenPointToRay(p));
                }
                lastPointer = p;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (dragging) Listner.OnDragEnd(ray);
                else Listner.OnTouch(ray);
                Listner.OnTouchUp(ray);
                dragging = false;
            }
            float wheel = Input.mouseScrollDelta.y;
            if (wheel != 0)
            {
                Listner.OnMouseWheel(wheel);
                SetCameraZoom(cam.orthographicSize - wheel * zoomSpeed);
            }
        }
    }
}
