// The host: plays Unity's part for the scene "SampleScene". It builds the scene in code, holds the
// device (a 1080 x 1920 screen, one back camera, Portrait), runs the frames and hands the user's
// presses, read line by line from standard input, to the handlers that the scene binds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Images2Video.Scripts;
using tw.com.taldaren;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Every simulated frame lasts this long, so 30 frames make one second; Do turns "wait S" into
    /// frames with it, and the tests compare against it.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// Maps a control's object name to the handler that Build bound to it; Do consults it before it
    /// looks the object up in the scene.
    /// </summary>
    static readonly Dictionary<string, Action> controls = new();

    public static void Main()
    {
        // Makes the ratio that Print formats with the current culture use a dot as its decimal
        // separator.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        Print();
        // Reads until standard input ends, when ReadLine gives null; the loop's step prints the
        // screen after each line, so the output alternates an echoed "> line" with the state that
        // line led to.
        for (string line; (line = Console.ReadLine()) != null; Print())
        {
            Console.WriteLine("> " + line);
            Do(line.Trim());
        }
    }

    public static void Start()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Input.deviceOrientation = DeviceOrientation.Portrait;
        // The only camera. Every WebCamTexture opened on it reports 1280 x 720, whatever size a
        // script requests.
        WebCamTexture.devices = new[] { new WebCamDevice { name = "Back Camera", width = 1280, height = 720, videoRotationAngle = 90 } };
        // LoadScene runs whatever is registered under the name, so a later reload, as the tests
        // do, rebuilds the scene through Build.
        SceneManager.scenes["SampleScene"] = Build;
        SceneManager.LoadScene("SampleScene");
        // LoadScene only builds objects; this first frame runs each script's Start and Update
        // before anything is printed.
        PlayerLoop.Frame(FrameTime);
    }

    // One line: a control's name, "wait S", "orientation NAME" or "gyro X Y Z"; then one frame.
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty line only runs the closing frame. "wait S" runs round(S / FrameTime) frames in
        // all: the loop stops one short because the closing frame makes up the last. So "wait 2.5"
        // gives 75 − 1 + 1 = 75 frames, and a wait under 1/60 s still runs one. An orientation
        // name must match an enum member exactly, or Enum.Parse throws.
        if (words.Length == 0) { }
        else if (words[0] == "wait")
            for (int frames = (int)MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 1; frames--)
                PlayerLoop.Frame(FrameTime);
        else if (words[0] == "orientation")
            Input.deviceOrientation = Enum.Parse<DeviceOrientation>(words[1]);
        else if (words[0] == "gyro")
        {
            // Takes every word after "gyro" as a number and ignores any past the third; fewer than
            // three throws IndexOutOfRangeException at the next line.
            float[] rate = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            Input.gyro.rotationRateUnbiased = new Vector3(rate[0], rate[1], rate[2]);
        }
        else if (!controls.ContainsKey(line)) Console.WriteLine(line + " is unknown");
        else if (GameObject.Find(line) == null) Console.WriteLine(line + " is hidden");
        else
        {
            // The toggle flips before its handler runs, so the handler sees the new isOn. The
            // lookup uses the full trimmed line. Find sees only objects active in the hierarchy,
            // so a control under a hidden panel has been reported as hidden above.
            Toggle toggle = GameObject.Find(line).GetComponent<Toggle>();
            if (toggle != null) toggle.isOn = !toggle.isOn;
            controls[line]();
        }
        // Every line advances exactly one frame here, including an unknown or hidden control.
        PlayerLoop.Frame(FrameTime);
    }

    // What the screen shows: the active objects under their parents.
    public static void Print(GameObject parent = null, string indent = "")
    {
        // Called first with no parent, it lists the roots, then recurses one indent level deeper
        // for each child. An inactive object is skipped together with its whole subtree. Prefabs
        // never show, since they are not in SceneManager.objects.
        foreach (GameObject o in SceneManager.objects.Where(g => g.transform.parent == parent?.transform && g.activeSelf).ToList())
        {
            Transform t = o.transform;
            string line = indent + o.name;
            // Newlines are written as \n so each object stays on one line; a null text prints as
            // empty quotes.
            if (o.GetComponent<Text>() != null) line += " \"" + o.GetComponent<Text>().text?.Replace("\n", "\\n") + "\"";
            if (o.GetComponent<Toggle>() != null) line += o.GetComponent<Toggle>().isOn ? " [on]" : " [off]";
            if (o.GetComponent<Image>()?.sprite != null) line += " sprite " + o.GetComponent<Image>().sprite.name;
            if (o.GetComponent<RawImage>() != null) line += " texture " + o.GetComponent<RawImage>().texture.name;
            // Two decimals at most: 1280 / 720 prints as 1.78, and 4 / 3 as 1.33.
            if (o.GetComponent<AspectRatioFitter>() != null) line += " ratio " + o.GetComponent<AspectRatioFitter>().aspectRatio.ToString("0.##");
            if (t.position != default) line += " position " + t.position;
            // Compares the rounded text, so an angle that rounds to zero at two decimals is left
            // out.
            if (t.eulerAngles.ToString() != "(0, 0, 0)") line += " rotation " + t.eulerAngles;
            if (t.localScale != new Vector3(1, 1, 1)) line += " scale " + t.localScale;
            Console.WriteLine(line);
            Print(o, indent + "  ");
        }
    }

    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        var o = new GameObject(name, types);
        o.transform.parent = parent?.transform;
        return o;
    }

    // A prefab stays outside the scene; Instantiate puts its copies in.
    static GameObject Prefab(string name, params Type[] types)
    {
        var o = new GameObject(name, types);
        // The GameObject constructor adds every new object to the scene. Taking the prefab out
        // again keeps it out of Find, Print and the frames, so its scripts never start.
        SceneManager.objects.Remove(o);
        return o;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Press(string name, GameObject parent, Action handler, string text = null)
    {
        // Registered by object name. A later control with the same name replaces the handler, and
        // Do then acts on whichever active object of that name Find meets first.
        controls[name] = handler;
        GameObject button = Make(name, parent, typeof(Button), typeof(Image));
        // The caption is a child named "Text", which GetComponentInChildren<Text> and the tests'
        // TextOf read; buttons made without text have none.
        if (text != null) Label("Text", button, text);
        return button.GetComponent<Button>();
    }

    static void Toggle(string name, GameObject parent, Action handler)
    {
        controls[name] = handler;
        // The new toggle starts off, since isOn defaults to false.
        Make(name, parent, typeof(Toggle));
    }

    // Both recorders have the same fields; each gets its two record buttons.
    static void Recorder(dynamic recorder, string prefix, GameObject parent)
    {
        // The recorder is dynamic, so these members are bound at run time: a missing member throws
        // when Build runs, and VideoHandler is looked up only when a button is pressed.
        recorder.normalImage = Art("record");
        recorder.recordingImage = Art("recording");
        recorder.recordingTextColor = new Color(1, 0, 0, 1);
        Button video = Press(prefix + "RecordVideo", parent, () => recorder.VideoHandler(11), "Record\nVideo");
        Button clip = Press(prefix + "Record15", parent, () => recorder.VideoHandler(15), "Record\n15 sec");
        video.image.sprite = clip.image.sprite = recorder.normalImage;
        recorder.recordingButton = video;
        recorder.recordingButton15 = clip;
        // The button object has no Text of its own, so this finds its "Text" caption child.
        recorder.recordingButtonText = video.gameObject.GetComponentInChildren<Text>();
        recorder.recordingButtonText15 = clip.gameObject.GetComponentInChildren<Text>();
    }

    static void Build()
    {
        // Build runs on every LoadScene; clearing drops handlers that point at the previous
        // scene's scripts.
        controls.Clear();
        // The MainCamera tag is how Camera.main finds this camera.
        GameObject mainCamera = Make("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(FPSDisplay), typeof(CaptureAndSave));
        mainCamera.tag = "MainCamera";
        Make("EffectsCam", null, typeof(Camera)).tag = "EffectsCam";
        Make("AttachToARCamera", null, typeof(VuforiaCamera));
        Make("VirtualCamera", null, typeof(VirtualCamera));
        GameObject watermarkPlane = Make("WatermarkPlane", null);
        GameObject canvas = Make("Canvas", null);
        canvas.tag = "Canvas";
        GameObject scripts = Make("Scripts", null);

        var phoneCamera = scripts.AddComponent<PhoneCamera>();
        phoneCamera.background = Make("Background", canvas, typeof(RectTransform), typeof(RawImage), typeof(AspectRatioFitter)).GetComponent<RawImage>();
        // A named texture, so Print shows which texture the background holds until a script
        // replaces it.
        phoneCamera.background.texture = new Texture { name = "default" };
        phoneCamera.fit = phoneCamera.background.GetComponent<AspectRatioFitter>();
        scripts.AddComponent<CameraEffectsMerge>().mainCameraRaw = Make("CameraRaw", canvas, typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
        scripts.AddComponent<CameraBackGroundInit>().itemPrefab = Prefab("BackgroundPlane", typeof(PlaneResize));

        // This single label is handed to HideShowPanel, CaptureStill and CaptureVideo1, so their
        // messages overwrite one another.
        Text purchaseMessage = Label("PurchaseMessage", canvas, "");
        Label("Resolution", canvas, "");
        var iap = scripts.AddComponent<HandleIAP>();
        iap.message = Label("Message", canvas, "");
        iap.buttonGroup = Make("ButtonGroup", canvas);
        // The purchase button sits inside ButtonGroup, so whatever hides or destroys the group
        // takes it along; Restore hangs directly on the canvas.
        Press("PurchaseCameraBtn", iap.buttonGroup, iap.purchaseUnlockCamera, "Unlock the Camera");
        Press("RestoreCameraBtn", canvas, iap.restoreUnlockCamera, "Restore");

        GameObject panel = Make("Panel", canvas);
        var hideShow = scripts.AddComponent<HideShowPanel>();
        // Every effect toggle and snow button below is a child of this panel, so hiding the panel
        // makes Do report them as hidden.
        hideShow.Panel = panel;
        hideShow.purchaseMessage = purchaseMessage;
        Press("HideShowEffects", canvas, hideShow.showhidePanel, "-");

        var butterflies = scripts.AddComponent<Butterflies>();
        butterflies.itemPrefab = Prefab("Butterflies", typeof(OrbitCameraScript));
        Toggle("ButterflyToggle", panel, butterflies.itemHandler);
        var dolphins = scripts.AddComponent<Dolphins>();
        dolphins.itemPrefab = Prefab("Dolphins");
        Toggle("DolphinsToggle", panel, dolphins.itemHandler);
        var goldfish = scripts.AddComponent<Goldfish>();
        goldfish.itemPrefab = Prefab("Goldfish");
        Toggle("GoldfishToggle", panel, goldfish.itemHandler);
        var leaves = scripts.AddComponent<Leaves>();
        leaves.itemPrefab = Prefab("Leaves");
        Toggle("LeavesToggle", panel, leaves.itemHandler);
        var money = scripts.AddComponent<Money>();
        money.itemPrefabs = Prefab("Money");
        Toggle("MoneyToggle", panel, money.itemHandler);
        var rain = scripts.AddComponent<Rain>();
        rain.itemPrefab = Prefab("Rain");
        Toggle("RainToggle", panel, rain.itemHandler);
        Toggle("RecordAudioToggle", panel, scripts.AddComponent<AudioOffOn>().itemHandler);
        var snow = scripts.AddComponent<Snow>();
        // Prefabs Snowfall0 to Snowfall3, indexed as the Snow0 to Snow3 buttons pass them; NoSnow
        // passes −1.
        snow.snowPrefabs = Enumerable.Range(0, 4).Select(i => Prefab("Snowfall" + i)).ToArray();
        Press("NoSnow", panel, () => snow.SnowHandler(-1));
        for (int i = 0; i < 4; i++)
        {
            // A fresh copy on each pass. Capturing i itself would give every lambda the loop's
            // final value, 4.
            int variant = i;
            Press("Snow" + i, panel, () => snow.SnowHandler(variant));
        }

        var still = scripts.AddComponent<CaptureStill>();
        still.waterMark2 = new Texture2D { name = "watermark" };
        still.cam = mainCamera.GetComponent<Camera>();
        still.checkMark = Prefab("CheckMark", typeof(Image));
        still.checkMark.GetComponent<Image>().sprite = Art("check");
        still.purchaseMessage = purchaseMessage;
        Press("Snap", canvas, still.SnapPic);

        var video = scripts.AddComponent<CaptureVideo>();
        video.watermarkPlane = watermarkPlane;
        // An empty prefix names the buttons RecordVideo and Record15; the second recorder's
        // buttons are VirtualRecordVideo and VirtualRecord15.
        Recorder(video, "", canvas);
        var virtualVideo = scripts.AddComponent<CaptureVideo1>();
        virtualVideo.purchaseMessage = purchaseMessage;
        Recorder(virtualVideo, "Virtual", canvas);
        var shot = scripts.AddComponent<VuforiaExample>();
        Press("BeginShot", canvas, shot.BeginShot);
        Press("EndShot", canvas, shot.EndShot);
    }
}
