/*
 * Gives each sprite its own copy of the gradient material and sets its two colours on it; with
 * ExecuteInEditMode this also runs in the editor. Start applies the colours, logs a message when
 * the assigned material is not the one named SpriteGradient, and otherwise limits angle to 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteGradient : MonoBehaviour
{
    public Material material;
    public Color leftColor = Color.white;
    public Color rightColor = Color.white;
    public bool inverseAngle;
    public float angle;

    private Color previousLeftColor = Color.white;
    private Color previousRightColor = Color.white;
    private bool previousInverseAngle;
    private float previousAngle;
    private Material materialCopy;

    bool IsCorrectMaterialName
    {
        get
        {
            return material.name == "SpriteGradient";
        }
    }

    void Start()
    {
        UpdateMaterial();

        if (!IsCorrectMaterialName)
        {
            PrivariaLogger.Log("Wrong Material selected. Please select the material named SpriteGradient.");
        }
        else
        {
            // Values above 1 become 1 and values below 0 become 0; this check runs only at Start.
            if (angle > 1) angle = 1;
            else if (angle < 0) angle = 0;
        }
    }

    private void UpdateMaterial()
    {
        // A copy of the material is made once, and reused on later calls, so that sprites sharing
        // it do not change each other's colours.
        if (materialCopy == null) materialCopy = new Material(material);
        // The left shader colour receives rightColor and the right one receives leftColor.
        materialCopy.SetColor("_LeftColor", rightColor);
        materialCopy.SetColor("_RightColor", leftColor);
        GetComponent<SpriteRenderer>().material = materialCopy;
    }

    /// <summary>
    /// Takes the right colour first; the existing copy is updated and reassigned to the renderer.
    /// </summary>
    public void SetColor (Color rightColor, Color leftColor)
    {
        this.leftColor = leftColor;
        this.rightColor = rightColor;
        UpdateMaterial();
    }
}
