using UnityEngine;

public class SpawnSpin : MonoBehaviour
{
    public float spinSpeed = 10f; // Rotation speed in degrees per second

    void Update()
    {
        // Degrees per second around Z. Scaling by deltaTime keeps the speed the same at any frame
        // rate.
        transform.Rotate(0f, 0f, spinSpeed * Time.deltaTime); // Rotate around Z-axis
    }
}
