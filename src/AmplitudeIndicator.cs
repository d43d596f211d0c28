/*
 * Lights a row of sprite indicators like a level meter, colouring those whose index is below
 * amplitude × 20 and clearing the rest.
 */
using UnityEngine;

public class AmplitudeIndicator : MonoBehaviour
{
    public GameObject[] indicators;

    public void UpdateFromAmplitude(double amplitude)
    {
        for (int i = 0; i < indicators.Length; i++)
        {
            // Example: amplitude 0.12 gives 2.4, so indicators 0, 1 and 2 light and the rest
            // clear.
            if (amplitude * 20 > i)
            {
                // Squaring (i+1)/count shifts colour from green toward red along the row, and blue
                // is always zero.
                float brightness = (i + 1f) / indicators.Length;
                brightness *= brightness;

                indicators[i].GetComponent<SpriteRenderer>().color = new Color(
                    brightness,
                    1f * (1f - brightness),
                    0f * (1f - brightness));
            }
            else
            {
                indicators[i].GetComponent<SpriteRenderer>().color = Color.clear;
            }
        }
    }
}
