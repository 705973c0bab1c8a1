/*
 * Runs the same two record buttons as the AR-camera version, but captures through a VirtualCamera
 * component's BeginShot and EndShot. VideoHandler moves the three-state machine between idle and
 * the two shooting modes, and Update ticks the per-second counter: 0 up to 120 for open-ended
 * shots, 16 down to 0 for the timed shot. Without the unlock purchase, a press only writes a
 * prompt into purchaseMessage and never touches the state. One saved label color and one tick
 * accumulator serve both modes, since only one can run at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CaptureVideo1 : MonoBehaviour {
    // Camera Recording Buttons
    // ------------------------
    public Button recordingButton;
    public Text recordingButtonText;
    public Button recordingButton15;
    public Text recordingButtonText15;

    // Camera Recording Icons
    // ----------------------
    public Sprite recordingImage;
    public Sprite normalImage;
    public Color recordingTextColor;
    /// <summary>
    /// Set when a shot starts and written back when it ends; shared by both buttons.
    /// </summary>
    private Color originalColor;
    private GameObject attachToARCamera;
    tw.com.taldaren.VirtualCamera virtualCamera;

    void Start() {
        // Find returns null for a missing or inactive object, so an active VirtualCamera object
        // must exist or the next line throws.
        GameObject virtualCameraObject = GameObject.Find ("VirtualCamera");
        virtualCamera = (tw.com.taldaren.VirtualCamera)virtualCameraObject.GetComponent ("VirtualCamera");
        videoState = VideoState.idle;
        // Cached once here; VideoHandler instead asks DBManager again on each press, so a purchase
        // made later still takes effect there.
        unlock_camera = SIS.DBManager.isPurchased("unlock_camera2");
    }

    /// <summary>
    /// Recording can begin only from idle; each shooting state is left through its own button or
    /// through Update.
    /// </summary>
    enum VideoState {
        idle,
        shootingInfinite,
        shooting15sec}
    ;
    private VideoState videoState;
    private float tickTimer;
    /// <summary>
    /// Starts at 0 for open-ended shots and at 16 for the timed shot.
    /// </summary>
    private int videoSecs;
    private bool unlock_camera;

    public Text purchaseMessage;

    void Update(){
        if (videoState == VideoState.shooting15sec) {
            tickTimer += Time.deltaTime;
            // Zeroing rather than subtracting 1 drops the overshoot, so each tick is a little
            // longer than a second.
            if (tickTimer > 1){
                tickTimer = 0;
                videoSecs -= 1;
                recordingButtonText15.text = videoSecs.ToString();
                // From 16 this is reached on the sixteenth tick, which then restores the idle
                // label, size, color and sprite.
                if (videoSecs == 0){
                    virtualCamera.EndShot();
                    videoState = VideoState.idle;
                    recordingButtonText15.text = "Record\n15 sec";
                    recordingButtonText15.fontSize = 15;
                    recordingButtonText15.color = originalColor;
                    recordingButton15.image.sprite = normalImage;
                }
            }
        }
        if (videoState == VideoState.shootingInfinite) {
            tickTimer += Time.deltaTime;
            if (tickTimer > 1){
                tickTimer = 0;
                videoSecs += 1;
                recordingButtonText.text = videoSecs.ToString();
                // Caps open-ended shots at 120 ticks, about two minutes.
                if (videoSecs == 120){
                    virtualCamera.EndShot();
                    videoState = VideoState.idle;
                    recordingButtonText.text = "Record\nVideo";
                    recordingButtonText.fontSize = 15;
                    recordingButtonText.color = originalColor;
                    recordingButton.image.sprite = normalImage;
                }
            }
        }
    }

    public void VideoHandler(int buttonId) {
        
        // The purchase check wraps the whole switch, so an unpurchased press can neither start nor
        // stop a shot.
        if (!SIS.DBManager.isPurchased ("unlock_camera2")) {
            purchaseMessage.text = "To shoot and save video / images to your camera roll please purchase 'Unlock the Camera'.  It is a one time cost in this advertisement free app.";
        }
        else {
            switch(videoState) {
            
            case VideoState.idle:
                // Shooting nothing currently, so start shooting
                if (buttonId == 11) {
                    videoState = VideoState.shootingInfinite;
                    // There is no null check, so Start must have found the component or this
                    // throws.
                    virtualCamera.BeginShot();
                    videoSecs = 0;
                    originalColor = recordingButtonText.color;
                    recordingButtonText.text = "0";
                    recordingButtonText.fontSize = 30;
                    recordingButtonText.color = recordingTextColor;
                    recordingButton.image.sprite = recordingImage;
                }
                if (buttonId == 15) {
                    videoState = VideoState.shooting15sec;
                    virtualCamera.BeginShot();
                    // One above 15 because Update decrements before it displays the value.
                    videoSecs = 16;
                    originalColor = recordingButtonText15.color;
                    recordingButtonText15.text = "15";
                    recordingButtonText15.fontSize = 30;
                    recordingButtonText15.color = recordingTextColor;
                    recordingButton15.image.sprite = recordingImage;
                }
                break;
            case VideoState.shootingInfinite:
                // Recording until stopped
                if (buttonId == 11) {
                    virtualCamera.EndShot();
                    videoState = VideoState.idle;
                    recordingButtonText.text = "Record\nVideo";
                    recordingButtonText.fontSize = 15;
                    recordingButtonText.color = originalColor;
                    recordingButton.image.sprite = normalImage;
                }
                break;
            case VideoState.shooting15sec:
                // Recording 15 sec.
                if (buttonId == 15) {
                    virtualCamera.EndShot();
                    videoState = VideoState.idle;
                    recordingButtonText15.text = "Record\n15 sec";
                    recordingButtonText15.fontSize = 15;
                    recordingButtonText15.color = originalColor;
                    recordingButton15.image.sprite = normalImage;
                }
                break;
            default:
                break;
            }
        }
    }

}
