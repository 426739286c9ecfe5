// Stand-in for the Google VR SDK's types (a device SDK, not rebuilt): empty, as nothing here reads them.
using UnityEngine;

public class GvrBaseArmModel : MonoBehaviour { }

namespace Gvr.Internal
{
    internal class ControllerState { }
    internal struct HeadsetState { }
}
