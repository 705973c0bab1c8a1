/*
 * Drives two record buttons for the AR camera: one records until pressed again or until 120
 * counted seconds pass, and the other counts down and stops by itself. VideoHandler, wired to the
 * buttons, moves a three-state machine out of idle and back, starting or ending capture through
 * the VuforiaCamera component found in Start. Update advances the per-second counter for whichever
 * mode is active. Recording starts only from idle, so one mode runs at a time, and both modes
 * share one saved label color and one tick accumulator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CaptureVideo : MonoBehaviour {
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
    /// Label color saved when a recording starts and restored when it ends; one field serves both
    /// buttons because only one mode can be active.
    /// </summary>
    private Color originalColor;
    /// <summary>
    /// idle is the only state a recording can start from; each shooting state ends only through its
    /// own button or through Update's counter.
    /// </summary>
    enum VideoState {
        idle,
        shootingInfinite,
        shooting15sec}
    ;
    private VideoState videoState;
    /// <summary>
    /// Seconds accumulator for the on-screen counter.
    /// </summary>
    private float tickTimer;
    /// <summary>
    /// Counts up from 0 in the open-ended mode and down from 16 in the timed mode; Update ends the
    /// shot at 120 or 0 respectively.
    /// </summary>
    private int videoSecs;
    private GameObject attachToARCamera;
    tw.com.taldaren.VuforiaCamera vuforiaCamera;
    // Wired by the scene: HandleIAP hides the plane at start, and GameObject.Find finds no
    // inactive object.
    public GameObject watermarkPlane;

    void Start() {
        videoState = VideoState.idle;
        // GameObject.Find sees only active objects and returns null when nothing matches, so a
        // missing or inactive AttachToARCamera makes the next line throw.
        attachToARCamera = GameObject.Find ("AttachToARCamera");
        // The string form of GetComponent gives null when the component is absent, which is why
        // the start and stop helpers check vuforiaCamera.
        vuforiaCamera = (tw.com.taldaren.VuforiaCamera) attachToARCamera.GetComponent("VuforiaCamera");
    }

    /// <summary>
    /// With no camera component this does nothing, yet VideoHandler still switches the state and
    /// the labels.
    /// </summary>
    void StartRecordingVideo(){
        if (vuforiaCamera == null) {
            return;
        }
        vuforiaCamera.Begin ();
    }

    void StopRecordingVideo() {
        if (vuforiaCamera == null) {
            return;
        }
        vuforiaCamera.End ();
        // Because this comes after End, the watermark stays visible until capture has finished.
        watermarkPlane.SetActive (false);
    }

    void Update(){
        if (videoState == VideoState.shooting15sec) {
            tickTimer += Time.deltaTime;
            // Resetting to 0 rather than subtracting 1 discards the overshoot, so each tick takes
            // slightly more than one second of frame time.
            if (tickTimer > 1){
                tickTimer = 0;
                videoSecs -= 1;
                recordingButtonText15.text = videoSecs.ToString();
                if (videoSecs == 0){
                    StopRecordingVideo();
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
                // The open-ended mode stops itself after 120 ticks, about two minutes, with the
                // same reset as a manual stop.
                if (videoSecs == 120){
                    StopRecordingVideo();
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
        
        // Runs on every press, stops included, so an unpurchased user sees the watermark even when
        // the press changes no state.
        if (!SIS.DBManager.isPurchased ("unlock_camera2")) {
            watermarkPlane.SetActive (true);
        }
        
        switch(videoState) {
            case VideoState.idle: // Shooting nothing currently, so start shooting
                // Id 11 is the open-ended recorder and 15 the countdown; any other id leaves the
                // state idle.
                if (buttonId == 11) {
                    videoState = VideoState.shootingInfinite;
                    StartRecordingVideo();
                    videoSecs = 0;
                    originalColor = recordingButtonText.color;
                    recordingButtonText.text = "0";
                    recordingButtonText.fontSize = 30;
                    recordingButtonText.color = recordingTextColor;
                    recordingButton.image.sprite = recordingImage;
                }
                if (buttonId == 15) {
                    videoState = VideoState.shooting15sec;
                    StartRecordingVideo();
                    // Starts one above 15 because Update decrements before it displays, so the
                    // first tick shows 15 and the sixteenth reaches 0.
                    videoSecs = 16;
                    originalColor = recordingButtonText15.color;
                    recordingButtonText15.text = "15";
                    recordingButtonText15.fontSize = 30;
                    recordingButtonText15.color = recordingTextColor;
                    recordingButton15.image.sprite = recordingImage;
                }
                break;
            case VideoState.shootingInfinite: // Recording until stopped
                // Only button 11 ends this mode; a press on 15 meanwhile is ignored, and the same
                // holds the other way round below.
                if (buttonId == 11) {
                    StopRecordingVideo();
                    videoState = VideoState.idle;
                    recordingButtonText.text = "Record\nVideo";
                    recordingButtonText.fontSize = 15;
                    recordingButtonText.color = originalColor;
                    recordingButton.image.sprite = normalImage;
                }
                break;
            case VideoState.shooting15sec: // Recording 15 sec.
                if (buttonId == 15) {
                    StopRecordingVideo();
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
