/*
 * Keeps this particle system playing only while GameController.gameState is true; it stops and
 * clears when the game goes idle and restarts once play resumes.
 */
using UnityEngine;

public class BottleParticles : MonoBehaviour {
	ParticleSystem ps;
	bool r1;

	void Start () {
		ps = GetComponent<ParticleSystem> ();
		ps.Play ();
	}
	void Update () {
		bool gameState = GameController.gameState;
		if (gameState) {
			if (r1) {
				ps.Play ();
			}
			r1 = false;
		} else {
			if (ps.isPlaying) {
				ps.Stop (false, ParticleSystemStopBehavior.StopEmittingAndClear);
			}
			r1 = true;
		}
	}
}
