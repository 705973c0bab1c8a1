/*
 * Spawns a goldfish prefab when GoldfishToggle is on; turning it off reloads SampleScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Goldfish : MonoBehaviour {
    public GameObject itemPrefab;
    private GameObject itemObject;
    public void itemHandler () {
        if (! GameObject.Find("GoldfishToggle").GetComponent<Toggle>().isOn){    
            // The reload happens only after this component has spawned a goldfish at least once.
            if (itemObject != null) {
                SceneManager.LoadScene ("SampleScene", LoadSceneMode.Single);
            }
        }
        else {
            itemObject = Instantiate (itemPrefab);
        }
    }
}
