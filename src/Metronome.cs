/*
 * Holds four metronome audio clips: three bar variants and one beat.
 */
using UnityEngine;

public class Metronome : MonoBehaviour {
    public AudioClip barBasic;
    public AudioClip barTempoDown;
    public AudioClip barTempoUp;
    public AudioClip beat;
}
