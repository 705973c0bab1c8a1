/*
 * Spawns the money prefab while MoneyToggle is on and destroys the remembered copy when it is
 * turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Money : MonoBehaviour {
    public GameObject itemPrefabs;
    private GameObject itemObject;
    public void itemHandler () {
        if (!GameObject.Find("MoneyToggle").GetComponent<Toggle>().isOn){    
            if (itemObject != null) {
                Destroy (itemObject);
            }
            
        }
        else {
            // Every on-call overwrites itemObject, so only the newest copy is tracked for removal.
            itemObject = Instantiate (itemPrefabs);
        }
    }
}
