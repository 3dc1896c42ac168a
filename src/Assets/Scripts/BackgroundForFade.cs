/*
 * Fades a sprite of the shared static color in while RandomPresent.goBackground is set and out
 * once it clears, then deactivates its own object when fully faded out.
 */
using UnityEngine;

public class BackgroundForFade : MonoBehaviour
{
    public static Color color;

    private SpriteRenderer sr;
    private float fade;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (RandomPresent.goBackground)
        {
            // Lerp from 0 to 1 clamps fade to that range; at a rate of 2 a second, a full fade
            // takes half a second.
            fade = Mathf.Lerp(0, 1, fade + 2f * Time.deltaTime);
        }
        else
        {
            fade = Mathf.Lerp(0, 1, fade - 2f * Time.deltaTime);
        }

        Color cllr = color;
        cllr.a = fade;
        sr.color = cllr;

        if (!RandomPresent.goBackground && fade <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
