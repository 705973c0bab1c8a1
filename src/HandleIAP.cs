/*
 * Sets up the unlock screen at start, hiding or showing the purchase buttons by DBManager's record
 * of unlock_camera2. It reloads SampleScene once a buy or restore leaves that product owned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SIS;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

public class HandleIAP : MonoBehaviour {

    public bool cameraIsUnlocked;
    public UnityEngine.UI.Text message;
    public GameObject buttonGroup;

    string price;
    UIText buttonText;

    // Start is called before the first frame update
    public void Start(){

        // Must run while WatermarkPlane is active, since Find returns null for inactive objects;
        // CaptureVideo reaches the plane later through its own field.
        GameObject watermarkPlane = GameObject.Find ("WatermarkPlane");
        watermarkPlane.SetActive (false);

        if (DBManager.isPurchased("unlock_camera2")) {
            message.text = "Camera enabled.";
            cameraIsUnlocked = true;
            buttonGroup.SetActive (false);
            // Destroys only the Text component after three seconds, leaving its GameObject in
            // place.
            Destroy (message, 3.0f);
        }
        else {
            message.text = "With Augment this here Reality, you may add multiple effects together to create your scene.";
            cameraIsUnlocked = false;
            buttonGroup.SetActive (true);
            // Find must run while RestoreCameraBtn is still active, or it returns null and the
            // next line throws.
            GameObject restoreButton = GameObject.Find ("RestoreCameraBtn");
            restoreButton.SetActive (false);             //hide the restore button
      }
    }

    // Update is called once per frame
    void Update()
    {
	}

    public void restoreUnlockCamera(){
        // Ownership is read from DBManager as soon as PurchaseProduct returns; a reload then
        // restarts every script in the scene with the unlock in effect.
        IAPManager.PurchaseProduct("restore");

      // Load SampleScene after IAP attempt

      if (DBManager.isPurchased("unlock_camera2")) {
        SceneManager.LoadScene("SampleScene", LoadSceneMode.Single);
      }
      else {
        message.text = "No purchase to restore.  Sorry.";
        cameraIsUnlocked = false;
        buttonGroup.SetActive (true);
      }
    }

    public void purchaseUnlockCamera(){
        IAPManager.PurchaseProduct("unlock_camera2");

    // Load SampleScene after IAP attempt

    if (DBManager.isPurchased("unlock_camera2")) {
      SceneManager.LoadScene("SampleScene", LoadSceneMode.Single);
    }
    else {
      message.text = "Purchase failed.  Sorry.";
      cameraIsUnlocked = false;
      buttonGroup.SetActive (true);
    }
	}
}
