/*
 * Finds the AttachToARCamera scene object in Start and forwards BeginShot and EndShot to its
 * VuforiaCamera component's Begin and End, so Start must run first.
 */
using UnityEngine;
using tw.com.taldaren;

public class VuforiaExample : MonoBehaviour {
    private GameObject attachToARCamera;
    private VuforiaCamera vuforiaCamera;

    // Start is called before the first frame update
    void Start() {
        attachToARCamera = GameObject.Find("AttachToARCamera");
        // If the object or component is missing, the shot methods throw.
        vuforiaCamera = (VuforiaCamera)attachToARCamera.GetComponent("VuforiaCamera");
    }

    public void BeginShot() {
        vuforiaCamera.Begin();
    }

    public void EndShot() {
        vuforiaCamera.End();
    }
}
