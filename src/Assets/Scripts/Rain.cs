/*
 * Plays rain ambience that follows a particle system while the game runs. Update starts RainLoop
 * once each time GameController.gameState turns true, and stops and mutes the AudioSource whenever
 * gameState is false. RainLoop starts playback with a fade-in to full volume when the particles
 * begin playing, and a fade-out while WeatherManager.stopping is set. About half of the particle
 * collisions also spawn a temporary one-shot drip sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rain : MonoBehaviour
{
    public AudioClip rain, rain2;

    ParticleSystem rainPS;
    AudioSource auss;

	/// <summary>
	/// r1 allows one fade-in for each period of particle playback. r2 prevents overlapping
	/// fade-outs until the current one has finished.
	/// </summary>
	bool r1 = true, r2 = true;
	bool runOnce = true;

    void Awake ()
    {
        auss = GetComponent<AudioSource>();
        rainPS = GetComponent<ParticleSystem>();
        auss.volume = 0;
	}

    void Update ()
    {
        if (GameController.gameState == true)
        {
            if (runOnce == true)
            {
                runOnce = false;
                StartCoroutine(RainLoop());
            }
        }
        else
        {
            // Re-arming runOnce lets the next true gameState start a new loop. The previous loop
            // exits by itself because its while condition fails.
            auss.Stop();
            auss.volume = 0;
            runOnce = true;
        }
	}

    IEnumerator RainLoop()
    {
        yield return new WaitForSeconds(0.1f);

        while (GameController.gameState == true)
        {
            if (rainPS.isPlaying)
            {
                if (r1 == true)
                {
                    r1 = false;
                    auss.Play();
                    StartCoroutine(Raining());
                }
            }
            else
            {
                r1 = true;
            }          

            if (WeatherManager.stopping && r2 == true)
            {
                r2 = false;
                StartCoroutine(Dying());
            }

            yield return null;
        }
    }

    IEnumerator Raining()
    {
        while (auss.volume < 0.95f)
        {
            // SmoothStep with t = 4 × deltaTime, about 0.064 at 60 fps, eases the volume toward 1.
            // The loop ends at 0.95 and sets the rest.
            auss.volume = Mathf.SmoothStep(auss.volume, 1, 4 * Time.deltaTime);
            yield return null;
        }
        auss.volume = 1;
    }

    IEnumerator Dying()
    {
        while (auss.volume > 0.05f)
        {
            // Each frame removes a deltaTime fraction of the remaining volume until it drops to
            // 0.05. Then the source is stopped and r2 is re-armed.
            auss.volume = Mathf.Lerp(auss.volume, 0, 1 * Time.deltaTime);
            yield return null;
        }
        auss.volume = 0;
        auss.Stop();
        r2 = true;
    }

    void OnParticleCollision(GameObject other)
    {
		// Integer Range(0, 2) returns 0 or 1, so roughly half of the collisions make a sound.
		int r = Random.Range(0, 2);

        if (r >= 1)
        {
            PlayClipAt();
        }     
    }

    void PlayClipAt()
	{
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = Vector3.zero; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source

        int random = Random.Range(0, 2);

        if (random >= 1)
        {
            aSource.clip = rain; // define the clip
        }
        else
        {
            aSource.clip = rain2; // define the clip
        }

        aSource.volume = 0.8f;
        // A pitch between 1.3 and 1.7 varies each drip.
        aSource.pitch = Random.Range(1.3f, 1.7f);
        aSource.Play(); // start the sound
        // The temporary object lives exactly as long as the chosen clip.
        Destroy(tempGO, aSource.clip.length); // destroy object after clip duration
    }
}
