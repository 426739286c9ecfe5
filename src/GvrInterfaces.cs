/*
 * Declares public interfaces built on Unity's EventSystems types. They cover an arm-model holder,
 * the controller side of an input module, a hover callback and scroll overrides. Implementing
 * classes supply the behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public interface IGvrArmModelReceiver {
  GvrBaseArmModel ArmModel { get; set; }
}

public interface IGvrInputModuleController {
  EventSystem eventSystem { get; }
  List<RaycastResult> RaycastResultCache { get; }

  bool ShouldActivate();
  void Deactivate();
  GameObject FindCommonRoot(GameObject g1, GameObject g2);
  BaseEventData GetBaseEventData();
  RaycastResult FindFirstRaycast(List<RaycastResult> candidates);
}

/// <summary>
/// Extending IEventSystemHandler lets a component implementing this be a target for EventSystem
/// handler execution.
/// </summary>
public interface IGvrPointerHoverHandler : IEventSystemHandler {
  void OnGvrPointerHover(PointerEventData eventData);
}

public interface IGvrScrollSettings {
  bool InertiaOverride { get; }
  float DecelerationRateOverride { get; }
}
