/// <summary>
/// Public connection-state and error enums with explicit integer values, including a negative Error
/// state.
/// </summary>
public enum GvrConnectionState {
  Error = -1,
  Disconnected = 0,
  Scanning = 1,
  Connecting = 2,
  Connected = 3,
}

public enum GvrErrorType {
  None = 0,
  ControllerCreateFailed = 2,
  NoFrameAvailable = 3,
  NoEventAvailable = 1000000,
  NoPropertyAvailable = 1000001,
}
