/*
 * Shows the device camera's live feed on a UI RawImage and adjusts that image every frame for
 * device orientation. Start creates a WebCamTexture, binds it to the RawImage, records the image's
 * starting rotation and starts capture. OnDestroy stops capture. Update polls the orientation each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraEffectsMerge : MonoBehaviour
{
    private WebCamTexture webCamTexture;
    public RawImage mainCameraRaw;
    public Quaternion baseRotation;

    // Use this for initialization
    void Start()
    {
        // Screen size is only a requested resolution, and the device may supply the nearest one it
        // supports.
        webCamTexture = new WebCamTexture(Screen.width, Screen.height);
        mainCameraRaw.texture = webCamTexture;
        baseRotation = mainCameraRaw.transform.rotation;
        webCamTexture.Play();
    }

    void OnDestroy()
    {
        webCamTexture.Stop();
    }


    /// <summary>
    /// Check for a Device Orientation change so the 'raw camera image' can adjust correctly
    /// 
    /// </summary>
    void Update()
    {

        if (Input.deviceOrientation == DeviceOrientation.Portrait)
        {
            Debug.Log("Portrait");
            // Y is set to 90 while X and Z are copied from this component's own transform, not
            // from the image.
            mainCameraRaw.GetComponent<RectTransform>().eulerAngles = new Vector3(this.transform.eulerAngles.x, 90,
            this.transform.eulerAngles.z);
            mainCameraRaw.GetComponent<RectTransform>().localScale = Vector3.one;
        }
        // The other orientations only reset scale and leave any rotation set while in Portrait;
        // face up, face down and unknown change nothing.
        if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
        {
            Debug.Log("PortraitUpsideDown");
            mainCameraRaw.GetComponent<RectTransform>().localScale = Vector3.one;      // restore image to default
        }
        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            Debug.Log("LandscapeRight");
            mainCameraRaw.GetComponent<RectTransform>().localScale = Vector3.one;     // restore image to default
        }
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            Debug.Log("LandscapeLeft");
            mainCameraRaw.GetComponent<RectTransform>().localScale = Vector3.one;     // restore image to default
        }
    }
}
