/*
 * Makes a sprite sway and bob until the player has reached a score of 2. Start launches two
 * endless coroutines, one rocking the z rotation between -3 and 3 degrees and one nudging the
 * position down and up every 0.4 s. It then caches the first child's SpriteRenderer and that
 * child's own first child's renderer. Update hides both renderers while GameController.gameState
 * is true. It removes the object as soon as either the saved highscore or the live score reaches
 * 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dance : MonoBehaviour
{
    SpriteRenderer sr1, sr2;

    float a;
    float fromLerp = -3;
    float toLerp = 3;
    bool runOnce2 = true;

    void Start()
    {
        StartCoroutine(DoDance());
        StartCoroutine(Bob());
        sr1 = transform.GetChild(0).GetComponent<SpriteRenderer>();
        sr2 = sr1.transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Because the saved highscore is checked too, the object is destroyed in its first frame
        // whenever an earlier session already reached 2.
        if (PlayerPrefs.GetFloat("Highscore") >= 2 || ScoreController.scoreFloat >= 2)
        {
            Destroy(gameObject);
        }

        if (GameController.gameState == true)
        {
            sr1.enabled = false;
            sr2.enabled = false;
        }
        else
        {
            sr1.enabled = true;
            sr2.enabled = true;
        }
    }

    IEnumerator Bob()
    {
        while (true)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.3f, transform.position.z);
            yield return new WaitForSeconds(0.4f);
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
            yield return new WaitForSeconds(0.4f);
        }
    }

    IEnumerator DoDance()
    {
        while (true)
        {
            // Unity reports eulerAngles.z in the range 0 to 360, so a tilt of -3 reads as 357. The
            // checks below therefore treat roughly 300 to 357.1 as the negative end of the sweep.
            float angle = transform.rotation.eulerAngles.z;

            // Once the tilt passes about +2.9, the sweep reverses toward -3. The runOnce2 flag
            // makes a resets to 0 only on the first frame of each reversal, not on every frame
            // spent past the limit.
            if (angle >= 2.9f && angle < 357)
            {
                fromLerp = 3;
                toLerp = -3;
                if (runOnce2 == true)
                {
                    runOnce2 = false;
                    a = 0;
                }
            }
            if (angle >= 300 && angle <= 357.1f)
            {
                angle = -3;
            }
            if (angle <= -3)
            {
                fromLerp = -3;
                toLerp = 3;
                if (runOnce2 == false)
                {
                    runOnce2 = true;
                    a = 0;
                }
            }
            
            // a grows by the elapsed seconds and Lerp clamps it at 1, so each sweep takes about
            // one second. For example, at 60 fps a rises by about 0.0167 per frame.
            float zAngle = Mathf.Lerp(fromLerp, toLerp, a += 1 * Time.deltaTime);
            transform.localEulerAngles = new Vector3(0, 0, zAngle);
            yield return null;
        }
    }
}
