/*
 * Follows the pointer in world space while the primary button is held, and otherwise moves to the
 * fixed point (80, 80, 80).
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockFinger : MonoBehaviour
{
    Camera cam;
    
	void Start ()
    {
        cam = Camera.main;
	}
	
	void Update ()
    {
        if (Input.GetMouseButton(0))
        {
            // Input.mousePosition has z 0, so this places the object at the camera's own z.
            transform.position = cam.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {
            transform.position = new Vector3(80, 80, 80);
        }
	}
}
