/*
 * Spins the object one full turn about local X, stepping every second frame and restarting after
 * each turn.
 */
using UnityEngine;

public class BossWheelRotation : MonoBehaviour
{
    private float t;
    private bool rotate;
    private float updateCount;

    private float tSpeed = 0.07f;
    float speedFactor = 1;

    void Update()
    {
        if (updateCount < 1)
        {
            updateCount++;
        }
        else
        {
            updateCount = 0;

            // At speedFactor 1, t reaches 1.05 after 15 steps; Lerp clamps it to 360 degrees.
            if (t < 1)
            {
                t += tSpeed * Mathf.Abs(speedFactor);
            }
            else
            {
                t = 0;
            }

            // A negative speedFactor reverses the direction.
            if (speedFactor > 0)
            {
                transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(360, 0, 0), t);
            }
            else
            {
                transform.localEulerAngles = Vector3.Lerp(new Vector3(360, 0, 0), new Vector3(0, 0, 0), t);
            }
        }
    }
}
