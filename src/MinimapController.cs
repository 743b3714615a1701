/*
 * Keeps the minimap zoom between minZoom and maxZoom: each button press moves it by zoomStep and
 * clamps the result.
 */
using UnityEngine;

namespace room
{
    /// <summary>
    /// The minimap's zoom, between minZoom and maxZoom.
    /// </summary>
    public class MinimapController : MonoBehaviour
    {
        public float zoom = 1, zoomStep = 0.5f, minZoom = 0.5f, maxZoom = 3;

        public void ButtonZoomIn()
        {
            // From 2.75, a zoom-in gives 3.25, which is clamped to 3; further presses stay at 3.
            zoom = Mathf.Clamp(zoom + zoomStep, minZoom, maxZoom);
        }

        public void ButtonZoomOut()
        {
            zoom = Mathf.Clamp(zoom - zoomStep, minZoom, maxZoom);
        }
    }
}
