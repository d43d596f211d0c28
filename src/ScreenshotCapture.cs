/*
 * Holds screenshot settings: an Inspector-exposed key defaulting to K, a device choice and a
 * private flag.
 */
using UnityEngine;

public class ScreenshotCapture : MonoBehaviour
{
  public enum Device
  {
    IphoneXSMax,
    Iphone8Plus,
    IpadPro
  }

  [SerializeField]
  private KeyCode keyCode = KeyCode.K;
  public Device device;
  private bool takeHiResShot;
}
