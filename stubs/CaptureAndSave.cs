// Stand-in for the capture plug-in. It stands in for a renderer and the phone's album, so it saves
// nothing: it reports through CaptureAndSaveEventListener what it was asked, or an error when it is
// given no camera.
using System;
using UnityEngine;

public enum ImageType { JPEG }

public enum WatermarkAlignment { BottomRight }

public static class CaptureAndSaveEventListener
{
    public static event Action<string> onError, onSuccess;

    internal static void Report(Camera camera, string saved)
    {
        if (camera == null) onError?.Invoke("No camera to capture from");
        else onSuccess?.Invoke(saved);
    }
}

public class CaptureAndSave : MonoBehaviour
{
    public void CaptureAndSaveToAlbum(int width, int height, Camera camera, ImageType imageType) =>
        CaptureAndSaveEventListener.Report(camera, $"Saved a {width} x {height} {imageType} to the album");

    public void CaptureAndSaveToAlbum(int width, int height, Camera camera, ImageType imageType, Texture2D watermark, WatermarkAlignment alignment) =>
        CaptureAndSaveEventListener.Report(camera, $"Saved a {width} x {height} {imageType} to the album, watermark at {alignment}");
}
