// Stand-in for the AVPro Video plugin (a native player and renderer, not rebuilt): the component
// keeps the stereo packing it is given, and there is no mesh to update.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public StereoPacking m_StereoPacking;
    }

    public class ApplyToMesh : MonoBehaviour
    {
        public void ForceUpdate() { }
    }

    public class MediaPlayerEvent
    {
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Closing, Error }
    }
}
