/*
 * Animates one earned star. The star grows and plays a sound, then flies along a curved path to
 * the star counter while shrinking, and on arrival adds one to StarButton.toAddStars. Start places
 * it at one of two fixed points, depending on whether scoreInt has reached 10. Grow then calls
 * ReachStarCounter on each physics step, which moves the star through MoveObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarController : MonoBehaviour
{
    public AudioClip star, starGrow;

    AudioSource auss;
    /// <summary>
    /// pos2 lies 0.7 units right of pos1 and is used once scoreInt is 10 or more.
    /// </summary>
    Vector3 pos1 = new Vector3(4.4f, 13, 0.1f), pos2 = new Vector3(5.1f, 13, 0.1f), giftPos, starCounterPos;
    Text starCounter;
    Vector3 v3StartPos;
    float xFactor = 1.4f, t1, speed = 20;
    int starAmount;
    bool runOnce = true;

    void Awake ()
    {
        auss = GetComponent<AudioSource>();
        auss.clip = starGrow;
        starCounter = GameObject.FindGameObjectWithTag("StarCounter").GetComponent<Text>();
        StartCoroutine(Grow(0.4f, new Vector3(0.06f, 0.06f, 0.06f)));
    }

    void Start()
    {
        starCounterPos = starCounter.transform.parent.position;

        if (ScoreController.scoreInt >= 10)
        {
            transform.position = pos2;
        }
        else
        {
            transform.position = pos1;
        }
    }

    IEnumerator Grow(float goalFloat, Vector3 increment)
	{
        // From a scale of 0, steps of 0.06 take 7 frames and end at 0.42.
        while (transform.localScale.x < goalFloat)
        {
            transform.localScale += increment;
            yield return null;
        }
        auss.Play();

        yield return new WaitForSeconds(0.4f);
     
        if (ScoreController.scoreInt >= 10)
        {
            giftPos = pos2;
        }
        else
        {
            giftPos = pos1;
        }

        v3StartPos = giftPos;
        

        while (transform.localScale.x > 0)
        {
            ReachStarCounter();
            // The shrink uses one eighth of the growth step, 0.0075, so from 0.42 it would last 56
            // physics steps unless the star arrives first.
            transform.localScale -= increment / 8;
            yield return new WaitForFixedUpdate();
        }
        ReachStarCounter();
        yield return new WaitForFixedUpdate();
    }

    void ReachStarCounter()
    {
        // t1 grows by 0.08 per second and Lerp multiplies it by speed 20, so the fraction grows by
        // 1.6 per second and reaches 1 after about 0.625 s.
        MoveObject(Mathf.Lerp(0, speed, t1 += 0.08f * Time.deltaTime));
        
        // runOnce makes the increment and sound happen once, even if this runs again before the
        // destroy takes effect.
        if (transform.position.y >= starCounterPos.y && runOnce)
        {
            runOnce = false;
            StarButton.toAddStars++;
            AudioSource.PlayClipAtPoint(star, Vector3.zero);
			Destroy(gameObject, 0f);           
		}
    }

    void MoveObject(float fFraction)
    {
        Vector3 v3Diff = starCounterPos - v3StartPos;
        Vector3 v3New = v3StartPos;
        // The sine term bows the path sideways by up to xFactor (1.4) at fraction 0.5, and adds
        // nothing at fractions 0 and 1.
        v3New.x += (v3Diff.x * fFraction + Mathf.Sin(fFraction * Mathf.PI) * xFactor);
        v3New.y += (v3Diff.y * fFraction);
        v3New.z += (v3Diff.z * fFraction);
        transform.position = v3New;
    }
}
