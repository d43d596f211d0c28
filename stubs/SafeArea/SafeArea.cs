// Stand-in for the Safe Area plug-in: only the simulated device list the game's SafeAreaSimulator declares.
using UnityEngine;

public class SafeArea : MonoBehaviour
{
    public enum SimDevice { None, iPhoneX, iPhoneXsMax }
}
