using Privaria.Gateway.V1;
using UnityEngine;

public class DeviceInfo {
  public static string appVersion = Application.version;
  public static OsFamily osFamily
  {
    get
    {
      if (Application.isEditor) return OsFamily.Unknown;
      if (isIos) return OsFamily.Ios;
      if (isAndroid) return OsFamily.Android;
      if (isWindows) return OsFamily.Windows;
      if (isMacOS) return OsFamily.Macosx;
      if (isLinux) return OsFamily.Linux;
      return OsFamily.Unknown;
    }
  }
  
  public static bool isMobile
  {
    get
    {
      return isIos || isAndroid;
    }
  }

  public static bool isDesktop
  {
    get
    {
      return Application.isEditor || isMacOS || isWindows || isLinux;
    }
  }

  public static bool isIos
  {
    get {
#if UNITY_IOS
        return true;
#else
        return false;
#endif
    }
  }

  public static bool isAndroid
  {
    get {
#if UNITY_ANDROID
        return true;
#else
        return false;
#endif
    }
  }

  public static bool isMacOS
  {
    get {
#if UNITY_STANDALONE_OSX
        return true;
#else
        return false;
#endif
    }
  }
  public static bool isWindows
  {
    get {
#if UNITY_STANDALONE_WIN
        return true;
#else
        return false;
#endif
    }
  }

  public static bool isLinux
  {
    get {
#if UNITY_STANDALONE_LINUX
        return true;
#else
        return false;
#endif
    }
  }
}
