/*
 * Responds to the butterfly toggle: when it is off, SampleScene is reloaded; when it is on, each
 * call spawns one more copy of itemPrefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Butterflies : MonoBehaviour
{
    public GameObject itemPrefab;
    public void itemHandler()
    {
        // If no active object named ButterflyToggle exists, Find returns null and this line
        // throws.
        if (GameObject.Find("ButterflyToggle").GetComponent<Toggle>().isOn == false)  // Show NO Butterflies
        {
            SceneManager.LoadScene("SampleScene");
        }
        else
        {
            // Wait for Butterflies to be instantiated
            GameObject.Instantiate(itemPrefab);
        }

    }
}
