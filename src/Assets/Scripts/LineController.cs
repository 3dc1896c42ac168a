/*
 * Draws a LineRenderer through the world positions of this object's children and refreshes the
 * points every frame. Awake sizes the arrays to the child count and hides child sprites. For
 * objects whose name contains "Balloon" it hides every child except the first; otherwise it hides
 * every child except the last.
 */
using UnityEngine;

public class LineController : MonoBehaviour
{
    LineRenderer lr;
    Vector3[] positions;
    Transform[] gos;
    int childCount;

    private void Awake()
    {
        lr = GetComponent<LineRenderer>();   
        childCount = transform.childCount;
        lr.positionCount = childCount;
        positions = new Vector3[childCount];
        gos = new Transform[childCount];

        for (int i = 0; i < childCount; i++)
        {
            gos[i] = transform.GetChild(i);

            if (name.Contains("Balloon"))
            {
                if (i > 0)
                {
                    gos[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            else
            {
                if (i > 0)
                {
                    gos[i - 1].GetComponent<SpriteRenderer>().enabled = false;
                }
            }           
        }
    }

    /// <summary>
    /// The child count and transforms are cached in Awake, so children added or removed later are
    /// not drawn.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < childCount; i++)
        {
            positions[i] = gos[i].position;
        }
        lr.SetPositions(positions);
    }
}
