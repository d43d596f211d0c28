/*
 * Forwards each log call to UnityEngine.Debug with the same arguments, but only in development
 * builds. loggingEnabled is read from Debug.isDebugBuild once, when the class is initialized, so
 * release builds drop every message, warning, error and exception sent through here.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public sealed class PrivariaLogger
{
  /// <summary>
  /// Fixed by the static initializer; only code inside this class can change it afterwards.
  /// </summary>
  private static bool loggingEnabled = Debug.isDebugBuild;

  public static void Log(object message)
  {
    if (loggingEnabled)
    {
      Debug.Log(message);
    }
  }

  public static void Log(object message, UnityEngine.Object context)
  {
    if (loggingEnabled)
    {
      Debug.Log(message, context);
    }
  }

  public static void LogFormat(string message, params object[] args)
  {
    if (loggingEnabled)
    {
      // The format string and arguments go to Unity unformatted, so no formatting work happens
      // when logging is off.
      Debug.LogFormat(message, args);
    }
  }

  public static void LogFormat(UnityEngine.Object context, string message, params object[] args)
  {
    if (loggingEnabled)
    {
      Debug.LogFormat(context, message, args);
    }
  }

  public static void LogWarning(object message)
  {
    if (loggingEnabled)
    {
      Debug.LogWarning(message);
    }
  }

  public static void LogWarning(object message, UnityEngine.Object context)
  {
    if (loggingEnabled)
    {
      Debug.LogWarning(message, context);
    }
  }

  public static void LogWarningFormat(string message, params object[] args)
  {
    if (loggingEnabled)
    {
      Debug.LogWarningFormat(message, args);
    }
  }

  public static void LogWarningFormat(UnityEngine.Object context, string message, params object[] args)
  {
    if (loggingEnabled)
    {
      Debug.LogWarningFormat(context, message, args);
    }
  }

  public static void LogError(object message)
  {
    if (loggingEnabled)
    {
      Debug.LogError(message);
    }
  }

  public static void LogError(object message, UnityEngine.Object context)
  {
    if (loggingEnabled)
    {
      Debug.LogError(message, context);
    }
  }

  public static void LogErrorFormat(string message, params object[] args)
  {
    if (loggingEnabled)
    {
      Debug.LogErrorFormat(message, args);
    }
  }

  public static void LogErrorFormat(UnityEngine.Object context, string message, params object[] args)
  {
    if (loggingEnabled)
    {
      Debug.LogErrorFormat(context, message, args);
    }
  }

  public static void LogException(Exception exception)
  {
    if (loggingEnabled)
    {
      // Exceptions are suppressed too in release builds, so they never reach Unity's console
      // through this path.
      Debug.LogException(exception);
    }
  }

  public static void LogException(Exception exception, UnityEngine.Object context)
  {
    if (loggingEnabled)
    {
      Debug.LogException(exception, context);
    }
  }
}
