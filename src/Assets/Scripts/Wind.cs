/*
 * Plays wind ambience that follows a particle system while the game runs. Update starts WindLoop
 * once each time GameController.gameState turns true, and stops and mutes the AudioSource whenever
 * gameState is false. WindLoop fades the volume in to 0.25 when the particles begin playing, and
 * fades it out when WeatherManager.stopping is set while the sound is playing. About half of the
 * particle collisions spawn a temporary gust-hit sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wind : MonoBehaviour
{
    public AudioClip windHit, windHit2;

    ParticleSystem windPS;
    AudioSource auss;

	/// <summary>
	/// r1 allows one fade-in for each period of particle playback. r2 blocks a new fade-out until
	/// the running one has finished.
	/// </summary>
	bool r1 = true, r2 = true;
	bool runOnce = true;

    void Awake ()
    {
        auss = GetComponent<AudioSource>();
        windPS = GetComponent<ParticleSystem>();
        auss.volume = 0;
    }

    void Update ()
    {
        if (GameController.gameState == true)
        {
            if (runOnce == true)
            {
                runOnce = false;
                StartCoroutine(WindLoop());
            }
        }
        else
        {
            auss.Stop();
            auss.volume = 0;
            runOnce = true;
        }
	}

    IEnumerator WindLoop()
    {
        yield return new WaitForSeconds(0.1f);

        while (GameController.gameState == true)
        {
            if (windPS.isPlaying)
            {
                if (r1 == true)
                {
                    r1 = false;
                    auss.Play();
                    StartCoroutine(Winding());
                }
            }
            else
            {
                r1 = true;
            }

            // Unlike the rain and hail loops, this loop also requires the source to be playing, so
            // no fade-out starts while the wind is silent.
            if (WeatherManager.stopping && auss.isPlaying && r2 == true)
            {
                r2 = false;
                StartCoroutine(Dying());
            }

            yield return null;
        }
    }

    IEnumerator Winding()
    {
        while (auss.volume < 0.19f)
        {
            // SmoothStep toward 0.25 slows near its target, so the loop stops at 0.19 and sets the
            // final value.
            auss.volume = Mathf.SmoothStep(auss.volume, 0.25f, 2 * Time.deltaTime);
            yield return null;
        }
        auss.volume = 0.25f;
    }

    IEnumerator Dying()
    {
        while (auss.volume > 0.05f)
        {
            // A rate of 6 × deltaTime fades out faster than the 2 × deltaTime fade-in.
            auss.volume = Mathf.SmoothStep(auss.volume, 0, 6 * Time.deltaTime);
            yield return null;
        }
        auss.volume = 0;
        auss.Stop();
        r2 = true;
    }

    void OnParticleCollision(GameObject other)
    {
        // Integer Range(0, 2) yields 0 or 1, so about half of the collisions play a sound.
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
            aSource.clip = windHit; // define the clip
        }
        else
        {
            aSource.clip = windHit2; // define the clip
        }

        aSource.volume = 1;
        // A pitch between 0.9 and 1 gives each hit a slight variation.
        aSource.pitch = Random.Range(0.9f, 1f);
        aSource.Play(); // start the sound
        Destroy(tempGO, aSource.clip.length); // destroy object after clip duration
    }
}
