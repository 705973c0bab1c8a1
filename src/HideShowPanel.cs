/*
 * Shows or hides an effects panel on each press for users who own unlock_camera2, setting the
 * HideShowEffects button label to "-" or "+"; others get a purchase prompt instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideShowPanel : MonoBehaviour{

public GameObject Panel;

public Text purchaseMessage;

/// <summary>
/// Starts at 1, so the first press makes 2, an even value that shows the panel; the next makes 3,
/// which hides it.
/// </summary>
int counter = 1;

public void showhidePanel(){
  if (SIS.DBManager.isPurchased ("unlock_camera2")) {
    // Counts only purchased presses, so prompts shown to unpurchased users do not shift the
    // parity.
    counter++;
    if(counter %2 == 1){
    Panel.gameObject.SetActive(false);
    GameObject hideShowEffects = GameObject.Find ("HideShowEffects");
    Text buttonText = hideShowEffects.GetComponentInChildren<Text> ();
    buttonText.text = "+";
    }
    else{
      Panel.gameObject.SetActive(true);
      GameObject hideShowEffects = GameObject.Find ("HideShowEffects");
      Text buttonText = hideShowEffects.GetComponentInChildren<Text> ();
      buttonText.text = "-";
	}
  }
  else {
    purchaseMessage.text = "To hide this panel, please purchase 'Unlock the Camera'.  It is a one time cost in this advertisement free app.";
  }
}
}
