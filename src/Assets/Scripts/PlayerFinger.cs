/*
 * Keeps its object under the held pointer in world space and publishes its speed in velocity,
 * parking it at (80, 80) with zero velocity when not held. DeInitiate makes it ignore the rest of
 * the current hold until the next press.
 */
using UnityEngine;

public class PlayerFinger : MonoBehaviour
{
    public static Vector2 velocity;

    private static bool deInitiated;
    private Vector3 offScreen = new Vector3(80, 80, 0);

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            deInitiated = false;
        }

        if (Input.GetMouseButton(0) && !deInitiated)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0;

            if (Input.GetMouseButtonDown(0))
            {
                velocity = Vector2.zero;
            }
            else
            {
                // The press frame reports zero instead, since the object jumps there from the
                // parked point.
                velocity = (pos - transform.position) / Time.deltaTime;
            }
            transform.position = pos;
        }
        else
        {
            velocity = Vector2.zero;
            transform.position = offScreen;
        }
    }

    public static void DeInitiate()
    {
        deInitiated = true;
        velocity = Vector2.zero;
    }
}
