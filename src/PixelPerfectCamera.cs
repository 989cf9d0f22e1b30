using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour {

//  Snaps camera size so images stay pixel perfect between different devices
//  Assumes the desired pixel size is 100x


    public float screenWidth;
    public float screenHeight;
    public bool disable = false;

    public float pixelsToUnits = 100.0f;

    void Awake () {
        if (!disable) {
            UpdateCamera();
        }
    }

    [ContextMenu("UpdateCamera")]
    public void UpdateCamera () {
        // Orthographic size is half the view height in units; e.g. 1080 / 2 / 100 = 5.4.
        GetComponent<Camera>().orthographicSize = screenHeight / 2.0f / pixelsToUnits;
		Debug.Log(screenHeight / 2.0f / pixelsToUnits);
    }

}
