/*
 * Sets up the Canvas on this object once the data bus display is ready. Under an XR device the
 * canvas renders in front of the parent camera and the background is lifted; otherwise only
 * pixel-perfect rendering is turned on.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.XR;

public class BasicDataBusConfigurator : MonoBehaviour
{
    
    public float planeDistance;
    private Canvas canvas;

    private bool configured = false;
    
    public float offSetVR;
    public RectTransform background;

    private void Start()
    {
        canvas = GetComponent<Canvas>();
    }

    public void ConfigureCanvas()
    {
        // Without a cached Canvas nothing changes and configured stays false, so the reader keeps
        // calling this method every frame.
        if (canvas != null)
        {
            if (XRDevice.isPresent)
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.planeDistance = planeDistance;
                canvas.pixelPerfect = true;
                canvas.worldCamera = gameObject.GetComponentInParent<Camera>();
                configured= true;
                
                var rect = background.rect;
                rect.Set(background.rect.x, background.rect.y + offSetVR, background.rect.width, background.rect.height);
                // The background moves up by offSetVR each time this branch runs, which the reader
                // limits to one successful configuration.
                background.anchoredPosition += new Vector2(0f, offSetVR);

            }
            else
            {
                canvas.pixelPerfect = true;
                configured = true;
            }
        }
    }

    public bool isConfigured()
    {
        return configured;
    }
}
