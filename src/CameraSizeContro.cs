/*
 * Scales the orthographic size by the screen's height/width over the 750×1334 reference. For
 * example, a 1080×2340 screen gives a factor of about 1.218, which keeps the reference width in
 * view on taller screens.
 */
using UnityEngine;


public class CameraSizeContro : MonoBehaviour {

    private float width = 750f;
    private float height = 1334f;

    void Awake()
    {
        float orthographicsize = GetComponent<Camera>().orthographicSize;
        orthographicsize *= (float)Screen.height / Screen.width / (height / width);
        GetComponent<Camera>().orthographicSize = orthographicsize;
    }

      
}
