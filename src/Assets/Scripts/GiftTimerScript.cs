using UnityEngine;
using UnityEngine.UI;


public class GiftTimerScript : MonoBehaviour {

    float dist;
    float rightBorder;
    Vector3 zero = new Vector3(0f, 0f, 0f);
    Vector3 one = new Vector3(1f, 1f, 1f);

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
            once = false;
            transform.position = new Vector3(rightBorder - 1.3f, transform.position.y, transform.position.z);

        }
        if (GameController.gameState)
        {
            gameObject.transform.localScale = zero;
        }
        else
        {
            gameObject.transform.localScale = one;

        }

    }
}
