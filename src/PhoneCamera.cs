/*
 * Shows the device's rear camera feed in a RawImage. Start picks a non-front-facing device and
 * plays it, and Update corrects the aspect ratio, the mirroring and the rotation each frame.
 * OnDestroy stops the feed.
 */
using UnityEngine.UI;
using UnityEngine;


public class PhoneCamera : MonoBehaviour
{
    //Camera View Variables
    public RawImage background;
    public AspectRatioFitter fit;
    private bool camAvailable;
    private WebCamTexture backCam;
    private Texture defaultBackground;

    void Start()
    {
        // Kept before the feed replaces the RawImage texture.
        defaultBackground = background.texture;

        WebCamDevice[] devices = WebCamTexture.devices;

        if (devices.Length == 0)
        {
            Debug.Log("No camera detected");
            camAvailable = false;
            return;
        }

        // The loop continues after a match, so when several rear cameras exist the last one listed
        // is used.
        for (int i = 0; i < devices.Length; i++)
        {
            if (!devices[i].isFrontFacing)
            {
                // Screen size is passed as the requested resolution; the device may deliver a
                // different one.
                backCam = new WebCamTexture(devices[i].name, Screen.width, Screen.height);
            }
        }

        // Reached when every device is front-facing; camAvailable stays false, so Update does
        // nothing.
        if (backCam == null)
        {
            Debug.Log("Unable to find back camera");
            return;
        }

        backCam.Play();
        background.texture = backCam;

        camAvailable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!camAvailable)
            return;

        // Read every frame because the feed's real size is known only once frames arrive; a
        // 1280x720 feed gives about 1.78.
        float ratio = (float)backCam.width / (float)backCam.height;
        fit.aspectRatio = ratio;

        // A vertically mirrored feed is flipped back by a negative y scale.
        float scaleY = backCam.videoVerticallyMirrored ? -1f : 1f;
        background.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        // Negated so the image turns back against the reported rotation, e.g. 90 becomes -90
        // degrees about z.
        int orient = -backCam.videoRotationAngle;
        background.rectTransform.localEulerAngles = new Vector3(0, 0, orient);
    }

    // A scene reload destroys this component; the device camera is released with it.
    void OnDestroy()
    {
        if (backCam != null)
            backCam.Stop();
    }
}
