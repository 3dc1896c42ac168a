/*
 * Bursts the attached particle system for 0.3 seconds each time other code runs Go as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scorefetti : MonoBehaviour
{
    ParticleSystem ps;

    void Awake ()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public IEnumerator Go()
    {
        ps.Play();
        yield return new WaitForSeconds(0.3f);
        ps.Stop();
    }
}
