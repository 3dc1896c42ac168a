/*
 * Raises its object at 3 world units a second, calling GameController.PlusBalloon on Start and
 * LessBalloon just before destroying itself once it is past the camera's top edge.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    private float speed = 3f;

    void Start()
    {
        GameController.PlusBalloon();
    }

    void Update()
    {
        transform.position += new Vector3(0, speed * Time.deltaTime, 0);

        float distance = (transform.position - Camera.main.transform.position).z;
        float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;

        if (transform.position.y > topBorder)
        {
            GameController.LessBalloon();
            Destroy(gameObject);
        }
    }
}
