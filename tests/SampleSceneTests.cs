/*
 * Drives the example's scene through Example.Do as a user would, then asserts what the scripts did
 * to the scene, the recorders and the message labels. Everything they touch is static: the scene's
 * object list, the bound controls, the device values, Time and the purchase set. Tests therefore
 * cannot run in parallel, and the constructor rebuilds the scene before each one. Time.time is
 * never reset and keeps counting across tests. A test changes the devices with Reload and the
 * purchase state with Load; each rebuilds the scene and runs one frame.
 */
using System.Linq;
using System.Reflection;
using Images2Video.Scripts;
using tw.com.taldaren;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads SampleScene as the example does and presses its controls.
public class SampleSceneTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test starts unpurchased on a freshly
    /// built scene.
    /// </summary>
    public SampleSceneTests() => Load(false);

    static void Load(bool purchased)
    {
        // The purchase set is static and would otherwise carry over from the previous test.
        SIS.DBManager.purchased.Clear();
        if (purchased) SIS.DBManager.purchased.Add("unlock_camera2");
        // A new Gyroscope starts disabled with a zero rate, so a gyro value set by an earlier test
        // is gone.
        Input.gyro = new Gyroscope();
        // Start also resets the screen, the orientation and the camera list, undoing any Reload of
        // a previous test.
        Example.Start();
    }

    static void Press(params string[] lines)
    {
        // Each line advances at least one frame, as the example's input does.
        foreach (string line in lines) Example.Do(line);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Reads the first active Text at or below the object; for a button, that is its caption child.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponentInChildren<Text>().text;
    static T Script<T>() => Find("Scripts").GetComponent<T>();
    static bool Recording<T>(string name) where T : Recorder => Find(name).GetComponent<T>().recording;

    static void Reload(params WebCamDevice[] devices)
    {
        WebCamTexture.devices = devices;
        // LoadScene runs no frame, so the empty line below runs one to start the new scene's
        // scripts.
        SceneManager.LoadScene("SampleScene");
        Press("");
    }

    [Theory]
    [InlineData("LeavesToggle", "Leaves(Clone)")]
    [InlineData("MoneyToggle", "Money(Clone)")]
    [InlineData("RainToggle", "Rain(Clone)")]
    public void EffectOffDestroysItsInstance(string toggle, string effect)
    {
        // The butterflies are switched on to show that turning one effect off leaves the others in
        // place.
        Press(toggle, "ButterflyToggle");
        Assert.NotNull(Find(effect));
        Press(toggle);
        Assert.Null(Find(effect));
        Assert.NotNull(Find("Butterflies(Clone)"));
    }

    [Theory]
    [InlineData("ButterflyToggle", "Butterflies(Clone)")]
    [InlineData("DolphinsToggle", "Dolphins(Clone)")]
    [InlineData("GoldfishToggle", "Goldfish(Clone)")]
    public void EffectOffReloadsTheScene(string toggle, string effect)
    {
        Press("RainToggle", toggle);
        Assert.NotNull(Find(effect));
        // Turning one of these off also takes the rain with it, and the rain toggle is off again,
        // as after a fresh load.
        Press(toggle);
        Assert.Null(Find(effect));
        Assert.Null(Find("Rain(Clone)"));
        Assert.False(Find("RainToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void DolphinsSwimUnderTheEffectsCamera()
    {
        Press("DolphinsToggle");
        Assert.Equal("EffectsCam", Find("Dolphins(Clone)").transform.parent.gameObject.name);
    }

    [Fact]
    public void GoldfishOffWithoutOneKeepsTheScene()
    {
        Press("RainToggle");
        // Calls the handler directly, without flipping the toggle, so it runs while no goldfish
        // exists.
        Script<Goldfish>().itemHandler();
        Assert.NotNull(Find("Rain(Clone)"));
    }

    [Fact]
    public void SnowVariantReplacesTheLastOne()
    {
        // Counts every object in the scene, active or not, whose name begins with Snowfall;
        // prefabs are not in the list.
        int Snowfalls() => SceneManager.objects.Count(g => g.name.StartsWith("Snowfall"));
        Press("Snow0", "Snow2");
        Assert.Equal(1, Snowfalls());
        Assert.NotNull(Find("Snowfall2(Clone)"));
        // 7 lies outside the four variants, and the last snowfall stays.
        Script<Snow>().SnowHandler(7);
        Assert.NotNull(Find("Snowfall2(Clone)"));
        Press("NoSnow");
        Assert.Equal(0, Snowfalls());
    }

    [Fact]
    public void RecordAudioToggleFlips()
    {
        Press("RecordAudioToggle");
        Assert.True(Find("RecordAudioToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void BackCameraFillsTheBackground()
    {
        RawImage background = Find("Background").GetComponent<RawImage>();
        Assert.Equal("Back Camera", background.texture.name);
        Assert.Equal(1280 / 720f, background.GetComponent<AspectRatioFitter>().aspectRatio);
        // Accepts 270 to two decimal places, since the angle comes back through a quaternion.
        Assert.Equal(270, background.transform.localEulerAngles.z, 2);
        var feed = (WebCamTexture)background.texture;
        Assert.True(feed.isPlaying);
        // The new camera list holds a front camera and a mirrored 4 x 3 back camera. The old feed
        // must now be stopped and the new background flipped vertically.
        Reload(new WebCamDevice { name = "Front", isFrontFacing = true }, new WebCamDevice { name = "Back", width = 4, height = 3, videoVerticallyMirrored = true });
        Assert.False(feed.isPlaying);
        Assert.Equal(new Vector3(1, -1, 1), Find("Background").transform.localScale);
        Assert.Equal(4 / 3f, Find("Background").GetComponent<AspectRatioFitter>().aspectRatio);
    }

    [Fact]
    public void WithoutBackCameraTheDefaultBackgroundStays()
    {
        // First no camera at all, then only a front one.
        Reload();
        Assert.Equal("default", Find("Background").GetComponent<RawImage>().texture.name);
        Reload(new WebCamDevice { name = "Front", isFrontFacing = true });
        Assert.Equal("default", Find("Background").GetComponent<RawImage>().texture.name);
        Assert.Equal(0, Find("Background").GetComponent<AspectRatioFitter>().aspectRatio);
    }

    [Fact]
    public void CameraFeedTurnsWithTheOrientation()
    {
        Transform raw = Find("CameraRaw").transform;
        // Compared as text, which rounds to two decimals and so absorbs float error from the
        // quaternion.
        Assert.Equal(new Vector3(0, 90, 0).ToString(), raw.eulerAngles.ToString());
        raw.localScale = new Vector3(2, 2, 2);
        Press("orientation FaceUp");
        Assert.Equal(new Vector3(2, 2, 2), raw.localScale);
        Press("orientation LandscapeLeft");
        Assert.Equal(new Vector3(1, 1, 1), raw.localScale);
        Assert.Equal(90, raw.eulerAngles.y, 2);
    }

    [Fact]
    public void BackgroundPlaneFillsTheOrthographicView()
    {
        // With the camera's default orthographicSize of 5, the view is 10 units high and 10 × 1080
        // / 1920 = 5.625 wide.
        Assert.Equal(new Vector3(5.625f, 10, 0.1f), Find("BackgroundPlane(Clone)").transform.localScale);
    }

    [Fact]
    public void GyroTurnsTheViewAndTheButterfliesFollow()
    {
        Press("ButterflyToggle", "gyro 0 10 0");
        // 10 radians a second for one frame of 1/30 s.
        Assert.Equal(340.90, Camera.main.transform.eulerAngles.y, 2);
        Assert.Equal("(-1.31, 0, 3.78)", Find("Butterflies(Clone)").transform.position.ToString());
    }

    [Fact]
    public void StillPhotoIsWatermarkedUntilPurchased()
    {
        Assert.Equal("Resolution: 1080 x 1920", TextOf("Resolution"));
        Press("Snap");
        Assert.Equal("Saved a 1080 x 1920 JPEG to the album, watermark at BottomRight", TextOf("PurchaseMessage"));
        Assert.Equal("Canvas", Find("CheckMark(Clone)").transform.parent.gameObject.name);
        // One second is 30 frames, enough for the check mark to go.
        Press("wait 1");
        Assert.Null(Find("CheckMark(Clone)"));
        Load(purchased: true);
        Press("Snap");
        Assert.Equal("Saved a 1080 x 1920 JPEG to the album", TextOf("PurchaseMessage"));
    }

    [Fact]
    public void StillPhotoWithoutCameraShowsTheError()
    {
        // Camera.main finds only an active object, so the capture stub gets no camera and reports
        // its error.
        Find("Main Camera").SetActive(false);
        Press("Snap");
        Assert.Equal("No camera to capture from", TextOf("PurchaseMessage"));
    }

    [Fact]
    public void VideoRecordsWithTheWatermarkUntilStopped()
    {
        // Record, wait 2.5 s, then press the 15-second button while the first recording runs.
        Press("RecordVideo", "wait 2.5", "Record15");
        Assert.True(Recording<VuforiaCamera>("AttachToARCamera"));
        Assert.NotNull(Find("WatermarkPlane"));
        Assert.Equal("2", TextOf("RecordVideo"));
        Assert.Equal("Record\n15 sec", TextOf("Record15"));
        Press("RecordVideo");
        Assert.False(Recording<VuforiaCamera>("AttachToARCamera"));
        Assert.Null(Find("WatermarkPlane"));
        Assert.Equal("Record\nVideo", TextOf("RecordVideo"));
    }

    [Fact]
    public void VideoClipsEndByThemselves()
    {
        Press("Record15", "wait 2.5");
        Assert.Equal("14", TextOf("Record15"));
        Press("wait 15");
        Assert.Equal("Record\n15 sec", TextOf("Record15"));
        Assert.False(Recording<VuforiaCamera>("AttachToARCamera"));
        Load(purchased: true);
        Press("RecordVideo");
        Assert.Null(Find("WatermarkPlane"));
        // 125 s at 30 frames a second is 3750 frames.
        Press("wait 125");
        Assert.Equal("Record\nVideo", TextOf("RecordVideo"));
        Assert.False(Recording<VuforiaCamera>("AttachToARCamera"));
        // The second press of the pair stops what the first started.
        Press("RecordVideo", "RecordVideo");
        Assert.Equal("Record\nVideo", TextOf("RecordVideo"));
        Assert.False(Recording<VuforiaCamera>("AttachToARCamera"));
    }

    [Fact]
    public void VirtualCameraVideoIsRefusedUntilPurchased()
    {
        Press("VirtualRecordVideo");
        Assert.StartsWith("To shoot and save video", TextOf("PurchaseMessage"));
        Assert.False(Recording<VirtualCamera>("VirtualCamera"));
        Load(purchased: true);
        Press("VirtualRecord15");
        Assert.True(Recording<VirtualCamera>("VirtualCamera"));
        Assert.Equal("15", TextOf("VirtualRecord15"));
        Press("wait 17");
        Assert.False(Recording<VirtualCamera>("VirtualCamera"));
    }

    [Fact]
    public void ShotExampleBeginsAndEnds()
    {
        Press("BeginShot");
        Assert.True(Recording<VuforiaCamera>("AttachToARCamera"));
        Press("EndShot");
        Assert.False(Recording<VuforiaCamera>("AttachToARCamera"));
    }

    [Fact]
    public void UnpaidUnlockAndRestoreFail()
    {
        Assert.StartsWith("With Augment", TextOf("Message"));
        Assert.Null(Find("RestoreCameraBtn"));
        Assert.Null(Find("WatermarkPlane"));
        Press("PurchaseCameraBtn");
        Assert.Equal("Purchase failed.  Sorry.", TextOf("Message"));
        Script<HandleIAP>().restoreUnlockCamera();
        Assert.Equal("No purchase to restore.  Sorry.", TextOf("Message"));
    }

    [Fact]
    public void PurchaseUnlocksTheCamera()
    {
        // Marked purchased after the scene is built, so only the press sees it.
        SIS.DBManager.purchased.Add("unlock_camera2");
        Press("PurchaseCameraBtn");
        Assert.Equal("Camera enabled.", TextOf("Message"));
        Assert.Null(Find("ButtonGroup"));
        Press("wait 3.5");
        // The Message object stays, but its Text component has been removed.
        Assert.Null(Find("Message").GetComponent<Text>());
        Press("RestoreCameraBtn");
        Assert.Equal("Camera enabled.", TextOf("Message"));
    }

    [Fact]
    public void PanelHidesOnlyAfterPurchase()
    {
        Press("HideShowEffects");
        Assert.StartsWith("To hide this panel", TextOf("PurchaseMessage"));
        Assert.NotNull(Find("Panel"));
        Load(purchased: true);
        Press("HideShowEffects", "HideShowEffects");
        Assert.Null(Find("Panel"));
        Assert.Equal("+", TextOf("HideShowEffects"));
        Press("HideShowEffects");
        Assert.NotNull(Find("Panel"));
        Assert.Equal("-", TextOf("HideShowEffects"));
    }

    [Fact]
    public void FrameTimeIsSmoothed()
    {
        // The smoothed time is a private field, read by reflection.
        FieldInfo smoothed = typeof(FPSDisplay).GetField("deltaTime", BindingFlags.Instance | BindingFlags.NonPublic);
        // After the single frame of Load, it holds a tenth of a frame time, 1/300 s. After 10 s of
        // frames, it has converged to 1/30 s within five decimals.
        Assert.Equal(Example.FrameTime / 10, (float)smoothed.GetValue(Find("Main Camera").GetComponent<FPSDisplay>()), 5);
        Press("wait 10");
        Assert.Equal(Example.FrameTime, (float)smoothed.GetValue(Find("Main Camera").GetComponent<FPSDisplay>()), 5);
    }
}
