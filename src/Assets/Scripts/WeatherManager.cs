/*
 * While the game is playing with a score of at least 10, plays one of rain, hail or wind picked at
 * random for 5 seconds, stops it for 2, then picks again, possibly the same one; the static
 * stopping is true during that gap. When the condition ends, all three are stopped and cleared and
 * the cycle starts over.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    public ParticleSystem rain, hail, wind;
    public static bool stopping = false;

    private ParticleSystem current;
    private float nextChange;

    void Update()
    {
        if (GameController.gameState && ScoreController.scoreInt >= 10)
        {
            if (Time.time >= nextChange)
            {
                if (current == null || stopping)
                {
                    ParticleSystem[] weathers = { rain, hail, wind };
                    stopping = false;
                    current = weathers[Random.Range(0, weathers.Length)];
                    current.Play();
                    nextChange = Time.time + 5f;
                }
                else
                {
                    stopping = true;
                    current.Stop();
                    nextChange = Time.time + 2f;
                }
            }
        }
        else if (current != null)
        {
            current = null;
            stopping = false;
            // StopEmittingAndClear removes live particles at once, unlike the plain Stop above,
            // which only stops emitting.
            rain.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            hail.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            wind.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }
}
