/*
 * While the game is playing, checks each frame whether the current bottle has left the camera's
 * view through the bottom, left or right edge; the first time it has, it calls
 * GameController.CanGrow and then MakeBottle. hitBorders blocks repeat calls until ResetBorders
 * clears it, and leaving through the top is not checked.
 */
using UnityEngine;

public class BorderController : MonoBehaviour
{
    public static bool hitBorders = false;

    void Update()
    {
        GameObject bottle = GameController.GiveCurrentBottle();

        if (GameController.gameState && !hitBorders && bottle)
        {
            Vector3 pos = bottle.transform.position;
            float distance = (pos - Camera.main.transform.position).z;
            Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance));
            Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, distance));

            if (pos.y < bottomLeft.y || pos.x < bottomLeft.x || pos.x > topRight.x)
            {
                hitBorders = true;
                GameController.CanGrow();
                GameController.MakeBottle();
            }
        }
    }

    public static void ResetBorders()
    {
        hitBorders = false;
    }
}
