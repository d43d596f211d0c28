using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Neck positions: strings indexed from 0, frets indexed by fret number with 0 as the open string.
/// </summary>
public class TrainingGuitarFrame : MonoBehaviour
{

    public GameObject[] strings;
    public GameObject[] frets;
    
}
