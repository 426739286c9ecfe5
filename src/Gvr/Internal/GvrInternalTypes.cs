/*
 * Declares internal contracts for controller and headset providers, plus enums whose numbers are
 * set explicitly. The headset queries take ref parameters and return a bool, so the caller
 * supplies the variable to fill and gets a bool back.
 */
using UnityEngine;

namespace Gvr.Internal {
  internal interface IControllerProvider {
    bool SupportsBatteryStatus { get; }

    void OnPause();
    void OnResume();
    void ReadState(ControllerState outState);
  }

  internal interface IHeadsetProvider {
    bool SupportsPositionalTracking { get; }

    void PollEventState(ref HeadsetState outState);
    bool TryGetFloorHeight(ref float floorHeight);
    bool TryGetRecenterTransform(ref Vector3 position, ref Quaternion rotation);
    bool TryGetSafetyRegionType(ref GvrSafetyRegionType safetyType);
    bool TryGetSafetyCylinderInnerRadius(ref float innerRadius);
    bool TryGetSafetyCylinderOuterRadius(ref float outerRadius);
  }

  /// <summary>
  /// Values are explicit, so a member keeps its number even if others are added. Integers cast to
  /// these types that are not listed have no name.
  /// </summary>
  internal enum gvr_feature {
    HeadPose6dof = 3,
  }

  internal enum gvr_property_type {
    TrackingFloorHeight = 1,
    RecenterTransform = 2,
    SafetyRegion = 3,
    SafetyCylinderInnerRadius = 4,
    SafetyCylinderOuterRadius = 5,
  }

  internal enum gvr_recenter_flags {
    None = 0,
  }
}
