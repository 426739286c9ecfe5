/// <summary>
/// Public keyboard error and input-mode enums with explicit values starting at zero.
/// </summary>
public enum GvrKeyboardError {
  UNKNOWN = 0,
  SERVICE_NOT_CONNECTED = 1,
  NO_LOCALES_FOUND = 2,
  SDK_LOAD_FAILED = 3,
}

public enum GvrKeyboardInputMode {
  DEFAULT = 0,
  NUMERIC = 1,
}
