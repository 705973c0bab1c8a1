/*
 * Takes screen-sized still photos through the CaptureAndSave plugin and shows the outcome on
 * screen. Start finds the plugin, writes the screen size into the Resolution text and subscribes
 * to the plugin's static error and success events. OnDestroy unsubscribes from both, so a
 * destroyed component is not called. Both handlers copy the plugin's message into purchaseMessage.
 * SnapPic saves a JPEG of the main camera to the album, adding a bottom-right watermark unless
 * SIS.DBManager.isPurchased reports unlock_camera2. It then shows a check mark briefly.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureStill : MonoBehaviour
{
    CaptureAndSave snapShot;
    public Texture2D waterMark2;
    public Camera cam;
    public GameObject checkMark;
    public Text purchaseMessage;
    private string directionString;


    // Use this for initialization
    void Start()
    {
        snapShot = FindObjectOfType<CaptureAndSave>();

        int width = Screen.width;
        int height = Screen.height;


        GameObject.Find("Resolution").GetComponent<Text>().text = "Resolution: " + width.ToString() + " x " + height.ToString();


        CaptureAndSaveEventListener.onError += OnError;
        CaptureAndSaveEventListener.onSuccess += OnSuccess;

    }

    void OnDestroy()
    {
        CaptureAndSaveEventListener.onError -= OnError;
        CaptureAndSaveEventListener.onSuccess -= OnSuccess;
    }

    void OnError(string error)
    {
        Debug.Log("Error : " + error);
        purchaseMessage.text = error;
    }

    void OnSuccess(string msg)
    {
        purchaseMessage.text = msg;
        Debug.Log("Success : " + msg);
    }

    void OnPhoto(Texture2D photoTexture)
    {
    }

    public void SnapPic()
    {
        // Capture a still photo based on 'Resolution' from Capture and Save Plugin

        int width = Screen.width;
        int height = Screen.height;

      
            if (SIS.DBManager.isPurchased("unlock_camera2"))
                snapShot.CaptureAndSaveToAlbum(width, height, Camera.main, ImageType.JPEG);   // NO WaterMark as we have been unlocked
            else
                snapShot.CaptureAndSaveToAlbum(width, height, Camera.main, ImageType.JPEG, waterMark2, WatermarkAlignment.BottomRight);


        // Show Check Mark in place of Shutter Button
        GameObject checkMarkObject = Instantiate<GameObject>(checkMark, Vector3.zero, Quaternion.identity);
        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // canvas instead of preserving its world position.
        checkMarkObject.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        // The check mark removes itself after one second.
        Destroy(checkMarkObject, 1.0f);


    }


}
