// Stand-in for Unity's UI, event, XR and networking modules (the engine is not to be had here):
// only the members the game's scripts use. A click is what invokes Button.onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in _listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        private float _value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == _value) return;
                _value = clamped;
                onValueChanged.Invoke(_value);
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public struct RaycastResult { }
    public interface IEventSystemHandler { }
}

namespace UnityEngine.XR
{
    public enum XRNode { CenterEye }

    public static class XRSettings
    {
        public static bool enabled;
        public static string loadedDeviceName = "";
        /// <summary>
        /// The name takes effect at once here. Unity loads the device at the end of the frame, and
        /// only then does loadedDeviceName change.
        /// </summary>
        public static void LoadDeviceByName(string deviceName) { loadedDeviceName = deviceName; }
    }

    // No headset here: the camera is not tracked and the head never turns.
    public static class XRDevice
    {
        public static void DisableAutoXRCameraTracking(Camera camera, bool disableTracking) { }
    }

    public static class InputTracking
    {
        public static Quaternion GetLocalRotation(XRNode node) { return Quaternion.identity; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public UnityWebRequest(string url) { this.url = url; }
        public string url { get; set; }
        /// <summary>
        /// The method starts as null here, while Unity's constructor sets it to GET.
        /// </summary>
        public string method { get; set; }
    }
}
