// Stand-in for the video-recorder plug-in (namespace tw.com.taldaren). It stands in for a device
// and records nothing: it keeps whether it is recording and logs each start and stop.
using UnityEngine;

namespace tw.com.taldaren
{
    public class Recorder : MonoBehaviour
    {
        public bool recording;

        protected void Record(bool on) => Debug.Log(GetType().Name + ((recording = on) ? ": recording" : ": stopped"));
    }

    public class VuforiaCamera : Recorder
    {
        public void Begin() => Record(true);
        public void End() => Record(false);
    }

    public class VirtualCamera : Recorder
    {
        public void BeginShot() => Record(true);
        public void EndShot() => Record(false);
    }
}
