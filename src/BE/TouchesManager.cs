/*
 * Acts as the MobileRTSCam listener and forwards single taps to the object hit on the touch input
 * layers, but only if the same ray also hits the ground layers. The zooming and dragging flags
 * block taps during pinch and drag gestures. The callbacks set those flags, and both touch release
 * and a polling coroutine clear them once no fingers remain. Start also fits the orthographic size
 * to the screen aspect and registers it as the starting zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BE
{
    public class TouchesManager : MonoBehaviour, MobileRTSCamListner
    {
        RaycastHit hit;
        public LayerMask touchInputMask = new LayerMask();
        public LayerMask groundMask = new LayerMask();
        private bool inhibitTouchesWhileDragging;
        public bool zooming;
        public bool dragging;

        void Start()
        {
            MobileRTSCam.instance.Listner = this;

			// offsetZoom is the current size scaled by the aspect relative to 16:9. For example,
			// size 10 at aspect 1.333 gives about 7.5, and the first branch adds 3.75. Aspects
			// from 1.67 to 1.79, 16:9 included, stay unchanged.
			float offsetZoom=Camera.main.orthographicSize*(Camera.main.aspect/(1920f/1080));
			if(Camera.main.aspect<1.4F)
			{
			Camera.main.orthographicSize+=offsetZoom*0.5F;
			}else if(Camera.main.aspect<1.67F)
			{
				Camera.main.orthographicSize+=offsetZoom*0.1F;
			}else if(Camera.main.aspect>1.79F)
			{
				Camera.main.orthographicSize-=offsetZoom*0.04F;
			} 
			// Set after the aspect adjustment, so the maximum zoom is 12% above the adjusted size.
			MobileRTSCam.instance.zoomMax = Camera.main.orthographicSize * 1.12f;
            MobileRTSCam.instance.SetCameraZoom(Camera.main.orthographicSize);
            StartCoroutine(UpdateZooming());
        }


        /// <summary>
        /// Polls every three fixed timesteps, so the flags also clear without relying on OnTouchUp.
        /// </summary>
        IEnumerator UpdateZooming()
        {
            while (true)
            {
                if (Input.touchCount >= 2)
                {
                    zooming = true;
                }
                if (zooming && Input.touchCount == 0)
                {
                    zooming = false;
                }
                if (dragging && Input.touchCount == 0)
                {
                    dragging = false;
                }
                yield return new WaitForSeconds(Time.fixedDeltaTime * 3);
            }

        }

        public void OnTouchDown(Ray ray)
        {
            if (Input.touchCount >= 2)
            {
                zooming = true;
                return;
            }
            if (dragging)
                return;

            // Both casts must hit. The second one only tests for ground along the ray and throws
            // its result away, so hit keeps the target from the first.
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, touchInputMask)
                || !Physics.Raycast(ray, out _, Mathf.Infinity, groundMask))
                return;


            hit.collider.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
            
        }

        public void OnTouchUp(Ray ray)
        {
            if (dragging && Input.touchCount == 0)
            {
				dragging = false;
            }
            if (zooming && Input.touchCount == 0)
            {
                zooming = false;
            }
        }
			
        public void OnTouch(Ray ray)
        {
            if (zooming || dragging || Input.touchCount > 1)
                return;
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, touchInputMask) || !Physics.Raycast(ray, out _, Mathf.Infinity, groundMask))
            {
                return;
            }
            hit.collider.SendMessage("OnTouch", hit.point, SendMessageOptions.DontRequireReceiver);
        }

        public void OnDragStart(Ray ray)
        {
        }

        public void OnDrag(Ray ray)
        {
            dragging = true;
        }

        public void OnDragEnd(Ray ray)
        {
            dragging = false;
        }

        public void OnLongPress(Ray ray)
        {
        }

        public void OnMouseWheel(float v)
        {
        }



    }

}
