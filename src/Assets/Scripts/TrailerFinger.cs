/*
 * Follows the pointer every frame, offset 0.5 units left and 0.65 units down from its world
 * position.
 */
using UnityEngine;

public class TrailerFinger : MonoBehaviour
{
    void Update()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(pos.x - 0.5f, pos.y - 0.65f, pos.z);
    }
}
