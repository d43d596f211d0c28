/*
 * Holds a simulated device list, a selected index and a key binding.
 */
using UnityEngine;

public class SafeAreaSimulator : MonoBehaviour
{

    private SafeArea.SimDevice[] Sims;
    private int SimIdx = 0;

    [SerializeField]
    private KeyCode KeySafeArea = KeyCode.A;


}
