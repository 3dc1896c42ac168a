/*
 * Drags a horizontal row of bottle children with the pointer while customizing, otherwise eases
 * the child nearest world x 0 into the middle, and publishes that child as highlightedBottle. The
 * instance is kept in a static so MakeBottleStart can centre a bottle by name; that name is reused
 * on each OnEnable, and until one is given the ChosenBottle pref is used.
 */
using UnityEngine;

public class ScrollRectSnap : MonoBehaviour
{
    public static GameObject highlightedBottle;

    private static ScrollRectSnap snap;
    private static string startBottle;

    private RectTransform panel;
    private float lastX;

    void Awake()
    {
        snap = this;
        panel = GetComponent<RectTransform>();
        // Set here so highlightedBottle has a value by the first Update; GetChild(0) needs the row
        // to have at least one child.
        highlightedBottle = Nearest().gameObject;
    }

    void OnEnable()
    {
        StandInMiddle(startBottle ?? PlayerPrefs.GetString("ChosenBottle"));
    }

    void Update()
    {
        float x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

        if (Input.GetMouseButton(0) && CustomizeButton.customizeState)
        {
            // On the press frame only lastX is taken, so the row does not jump by the distance
            // from the previous hold.
            if (!Input.GetMouseButtonDown(0))
            {
                panel.anchoredPosition += new Vector2(x - lastX, 0);
            }
            lastX = x;
        }
        else
        {
            float goal = panel.anchoredPosition.x - Nearest().position.x;
            // With the nearest child at x 1.2 and the panel at 0, the goal is -1.2, and at 60
            // frames a second the first frame moves the panel a sixth of the way, to -0.2.
            panel.anchoredPosition = new Vector2(Mathf.Lerp(panel.anchoredPosition.x, goal, 10f * Time.deltaTime), panel.anchoredPosition.y);
        }

        highlightedBottle = Nearest().gameObject;
    }

    // the bottle of the row nearest the middle of the screen
    Transform Nearest()
    {
        Transform nearest = transform.GetChild(0);

        for (int i = 1; i < transform.childCount; i++)
        {
            if (Mathf.Abs(transform.GetChild(i).position.x) < Mathf.Abs(nearest.position.x))
            {
                nearest = transform.GetChild(i);
            }
        }
        return nearest;
    }

    void StandInMiddle(string identity)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform bottle = transform.GetChild(i);

            // With duplicate names the last match wins; no match leaves the row where it is.
            if (bottle.name == identity)
            {
                panel.anchoredPosition = new Vector2(panel.anchoredPosition.x - bottle.position.x, panel.anchoredPosition.y);
                highlightedBottle = bottle.gameObject;
            }
        }
    }

    public static void MakeBottleStart(string identity)
    {
        startBottle = identity;

        if (CustomizeButton.customizeState)
        {
            snap.StandInMiddle(identity);
        }
    }
}
