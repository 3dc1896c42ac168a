/*
 * Sways and bobs a sprite with the same rotation and position coroutines as the plain dance, but
 * restarts them on each activation. Update hides both cached renderers while the saved FirstUnlock
 * value is 0 or the unlock screen is shown. It also repaints both renderers every frame with the
 * shared cllr color. The object destroys itself once the saved KillSecondFinger value is nonzero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dance2 : MonoBehaviour
{
    /// <summary>
    /// This color is shared by every instance and applied to both renderers each frame. Its
    /// starting alpha of 0 keeps them invisible until other code assigns a new color.
    /// </summary>
    public static Color cllr = new Color(0, 0, 0, 0);
	SpriteRenderer sr1, sr2;
	
	float a;
	float fromLerp = -3;
	float toLerp = 3;
	bool runOnce2 = true;

	void Start ()
    {
        sr1 = transform.GetChild(0).GetComponent<SpriteRenderer>();
        sr2 = sr1.transform.GetChild(0).GetComponent<SpriteRenderer>();
	}
    /// <summary>
    /// Unity stops coroutines when the GameObject is deactivated, so starting them here resumes the
    /// sway and bob after each reactivation.
    /// </summary>
    private void OnEnable()
    {      
        StartCoroutine(DoDance());
        StartCoroutine(Bob());      
    }

    void Update ()
    {
        int firstUnlock = PlayerPrefs.GetInt("FirstUnlock");

        if (PlayerPrefs.GetInt("KillSecondFinger") != 0)
        {
            Destroy(gameObject);
        }

		if (firstUnlock == 0 || CustomizeButton.unlockState == true)
        {
            sr1.enabled = false;
            sr2.enabled = false;
        }
        else
        {           
            sr1.enabled = true;
            sr2.enabled = true;
        }
        sr1.color = cllr;
        sr2.color = cllr;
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
			float angle = transform.rotation.eulerAngles.z;

			// Angles come back as 0 to 360, so the range of about 300 to 357.1 below stands for
			// the negative tilt. The runOnce2 flag resets a only on the first frame after each
			// reversal.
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

			// Lerp clamps a at 1, so each sweep from one end to the other lasts about one second
			// of frame time.
			float zAngle = Mathf.Lerp(fromLerp, toLerp, a += 1 * Time.deltaTime);
			transform.localEulerAngles = new Vector3(0, 0, zAngle);
			yield return null;
		}
	}
}
