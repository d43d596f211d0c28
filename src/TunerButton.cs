/*
 * Carries a string identifier for each instance, editable as a serialized field.
 */
using UnityEngine;

public class TunerButton : MonoBehaviour
{
    public string stringIdentifier;
}
