/*
 * Plays the attached AudioSource once each time ScoreController.scoreInt reaches 9 or more. r1
 * remembers that the sound has played, so it replays only after the score drops below 9 and rises
 * again.
 */
using UnityEngine;

public class Thunder : MonoBehaviour
{
	AudioSource auss;
	bool r1;

	void Awake ()
    {
        auss = GetComponent<AudioSource>();
	}

	void Update ()
    {
		if (ScoreController.scoreInt >= 9)
		{
			if (r1 == false)
			{
				auss.Play();
			}
			r1 = true;
		}
		else
		{
			r1 = false;
		}
	}
}
