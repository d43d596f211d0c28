/*
 * Moves a chord area leftward at a given speed through its Rigidbody, and does nothing without
 * one.
 */
using UnityEngine;

public class ChordArea3D : MonoBehaviour
{
    public Rigidbody rb;
    public float startPos;

    public void OnSpeedChanged(float speed)
    {
        SetSpeed(speed);
    }
    public void SetSpeed(float speed)
    {
        if (rb)
        {
            rb.velocity = new Vector3(-speed, 0f, 0f);
        }
    }
}
