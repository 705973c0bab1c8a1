/*
 * Finds the RecordAudioToggle object by name and checks its Toggle state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOffOn : MonoBehaviour
{
    public void itemHandler()
    {
        if (GameObject.Find("RecordAudioToggle").GetComponent<Toggle>().isOn)
        {
        }
    }

}
