/*
 * Pins a highlight sprite to target every frame. Once the saved highscore reaches 2, Go shrinks
 * the sprite in from scale 15. Start makes the sprite fully transparent. Stop hides it at scale
 * zero and, half a second later, sets GiftController.runOnce3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighlightPosition : MonoBehaviour
{
    public Vector3 target;

    SpriteRenderer sr;
    Color startColor;

    float start = 15, end = 0.7f;

    void Update()
    {
        transform.position = target;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        startColor = sr.color;
        startColor.a = 0;
        sr.color = startColor;
    }

    public IEnumerator Go()
    {
        while (PlayerPrefs.GetFloat("Highscore") < 2)
        {
            yield return null;
        }
        
        transform.localScale = new Vector3(start, start, start);

        Color cllr = sr.color;
        cllr.a = 0;
        sr.color = cllr;

        // Scaling stops at end + 0.1 = 0.8, because SmoothStep toward 0.7 only approaches it. The
        // inner loop fades the alpha up to 0.9 before the first scaling step, and after that it is
        // skipped.
        while (transform.localScale.x > end + 0.1f)
        {
            while (sr.color.a < 0.9f)
            {
                Color clr = sr.color;
                clr.a = Mathf.SmoothStep(sr.color.a, 1, 14 * Time.deltaTime);
                sr.color = clr;
                yield return null;
            }      
            float size = Mathf.SmoothStep(transform.localScale.x, end, 10 * Time.deltaTime);
            transform.localScale = new Vector3(size, size, size);
            yield return null;
        }
    }

    void AllowGiftHighlight()
    {
        GiftController.runOnce3 = true;
    }

    public void Stop()
    {
        transform.localScale = Vector3.zero;
        Color cllr = sr.color;
        cllr.a = 1;
        sr.color = cllr;
        // The delayed call re-arms GiftController.runOnce3 half a second after the highlight is
        // hidden.
        Invoke("AllowGiftHighlight", .5f);
    }
}
