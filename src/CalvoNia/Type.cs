using UnityEngine;
using UnityEngine.Events;
using System;

using Privaria.PrivariaTypes.V1;

using static PrivariaLogger;

namespace CalvoNia
{
  /// <summary>
  /// Nested in namespace CalvoNia, so it is CalvoNia.Type and does not clash with System.Type.
  /// </summary>
  public enum Type
  {
    Microphone,
    Camera,
  }
}
