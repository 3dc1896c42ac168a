/*
 * Keeps this object's box collider from colliding with the player's finger collider obtained from
 * GameController, and reapplies the ignore on every physics step.
 */
using UnityEngine;

public class TouchBlocker : MonoBehaviour
{
    CircleCollider2D playerFinger;
    BoxCollider2D box;

    void Start()
    {
        playerFinger = GameController.GiveFinger();
        box = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        Physics2D.IgnoreCollision(box, playerFinger, true);
    }
}
