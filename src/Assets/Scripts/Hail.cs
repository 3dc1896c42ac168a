/*
 * Plays hail ambience that follows a particle system while the game runs. Update starts HailLoop
 * once each time GameController.gameState turns true, and silences the AudioSource whenever
 * gameState is false. HailLoop starts playback and a fade-in when the particles begin playing, and
 * a fade-out while WeatherManager.stopping is set. Each particle collision also spawns a temporary
 * one-shot sound with a random clip and pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hail : MonoBehaviour
{
    public AudioClip hail1, hail2, hail3;

    AudioSource auss;
    ParticleSystem hailPS;

	/// <summary>
	/// r1 allows one fade-in for each period of particle playback. r2 blocks a new fade-out until
	/// the current one has finished.
	/// </summary>
	bool r1 = true, r2 = true;
	bool runOnce = true;

    void Awake ()
    {
        auss = GetComponent<AudioSource>();
        hailPS = GetComponent<ParticleSystem>();
        auss.volume = 0;
	}

    void Update ()
    {
        if (GameController.gameState == true)
        {
            if (runOnce == true)
            {
                runOnce = false;
                StartCoroutine(HailLoop());
            }
        }
        else
        {
            // runOnce is re-armed so that the next switch to true starts a fresh loop. The old
            // loop ends by itself once gameState is false.
            auss.Stop();
            auss.volume = 0;
            runOnce = true;
        }
	}

    IEnumerator HailLoop()
    {
        yield return new WaitForSeconds(0.1f);

        while (GameController.gameState == true)
        {
            if (hailPS.isPlaying)
            {
                if (r1 == true)
                {
                    r1 = false;
                    auss.Play();
                    StartCoroutine(Hailing());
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

    IEnumerator Hailing()
    {
        while (auss.volume < 0.24f)
        {
            // Lerp toward 0.25 only approaches it, so the loop stops at 0.24 and sets the rest.
            // With deltaTime 0.016, each frame closes about 0.3% of the remaining gap.
            auss.volume = Mathf.Lerp(auss.volume, 0.25f, 0.2f * Time.deltaTime);
            yield return null;
        }
        auss.volume = 0.25f;
    }

    IEnumerator Dying()    
    {
        while (auss.volume > 0.05f)
        {
            // Each frame removes a deltaTime fraction of the current volume, about 1.6% at 60 fps,
            // until the volume falls to 0.05.
            auss.volume = Mathf.Lerp(auss.volume, 0, 1 * Time.deltaTime);
            yield return null;
        }
        auss.volume = 0;
        auss.Stop();
        r2 = true;
    }

    void OnParticleCollision(GameObject other)
    {
        PlayClipAt();
    }

    void PlayClipAt()
    {
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = Vector3.zero; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>();

        // Integer Random.Range excludes the upper bound, so random is 0, 1 or 2, and each clip
        // plays about one time in three.
        int random = Random.Range(0, 3);
        
        if (random == 2)
        {
            aSource.clip = hail1;
        }
        else if (random == 1)
        {
            aSource.clip = hail2;
        }
        else
        {
            aSource.clip = hail3;
        }
        aSource.volume = 0.15f;
        aSource.pitch = Random.Range(0.8f, 1.3f);
        aSource.Play();
        // The temporary object lives exactly as long as the chosen clip.
        Destroy(tempGO, aSource.clip.length);
    }
}
