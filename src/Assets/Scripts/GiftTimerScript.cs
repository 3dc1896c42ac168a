/*
 * Moves its object 1.3 units in from the right screen edge on the first frame, then shows it at
 * unit scale only while GameController.gameState is false.
 */
using UnityEngine;
using UnityEngine.UI;


public class GiftTimerScript : MonoBehaviour {

    float dist;
    float rightBorder;

    bool once = true;

    void Start()
    {
        Camera camera = Camera.main;
        dist = (transform.position - camera.transform.position).z;
        rightBorder = camera.ViewportToWorldPoint(new Vector3(1, 0, dist)).x;

    }

    // Update is called once per frame
    void Update()
    {
        if (once)
        {
            // The border comes from Start, which runs before the first Update.
            once = false;
            transform.position = new Vector3(rightBorder - 1.3f, transform.position.y, transform.position.z);

        }
        if (GameController.gameState)
        {
            gameObject.transform.localScale = Vector3.zero;
        }
        else
        {
            gameObject.transform.localScale = Vector3.one;

        }

    }
}
