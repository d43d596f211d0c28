/*
 * Holds references to a background object and a TextMesh label, assigned in the editor.
 */
using UnityEngine;

public class InspectorNote : MonoBehaviour
{
    [SerializeField]
    public GameObject background;
    [SerializeField]
    public TextMesh textMesh;
}
