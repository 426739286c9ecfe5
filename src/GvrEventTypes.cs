/// <summary>
/// Public event, recenter, flag and safety-region enums with explicit values; both event enums
/// reserve -1 for Invalid.
/// </summary>
public enum GvrEventType {
  Invalid = -1,
  Recenter = 1,
  SafetyRegionExit = 2,
  SafetyRegionEnter = 3,
}

public enum GvrRecenterEventType {
  Invalid = -1,
  RecenterEventRestart = 1,
  RecenterEventAligned = 2,
}

public enum GvrRecenterFlags {
  None = 0,
}

public enum GvrSafetyRegionType {
  None = 0,
  Cylinder = 1,
}
