/*
 * Spawns a dolphins prefab under the camera tagged EffectsCam while DolphinsToggle is on, and
 * turns the effect off by reloading SampleScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Dolphins : MonoBehaviour {
    public GameObject itemPrefab;
    private GameObject itemObject;
    private GameObject parentCam;
    public void itemHandler () {
        // Turning off reloads the whole scene, which clears every spawned effect, not only the
        // dolphins.
        if (! GameObject.Find("DolphinsToggle").GetComponent<Toggle>().isOn){    
            SceneManager.LoadScene ("SampleScene", LoadSceneMode.Single);
        }
        else {
            itemObject = Instantiate (itemPrefab);
            parentCam = GameObject.FindWithTag ("EffectsCam");
            // Passing false keeps the prefab's local offset relative to the camera, so the
            // dolphins move with it.
            itemObject.transform.SetParent (parentCam.transform, false);
        }
    }
}
