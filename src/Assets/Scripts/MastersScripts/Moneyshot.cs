using UnityEngine;

public class Moneyshot : MonoBehaviour
{
	public AudioClip birthSound;
	public AudioClip deathSound;
	private ParticleSystem ps;
	private int particleCount;

	private void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		int currentParticleCount = ps.particleCount;
		// check if lost
		if (currentParticleCount < particleCount)
		{
			PlayClipAt(true);
		}
		else if (currentParticleCount > particleCount && Random.Range(0, 3) >= 1)
		{
			PlayClipAt(false);
		}
		// Kept for the next frame's comparison; the first frame compares against zero.
		particleCount = currentParticleCount;
	}

	void PlayClipAt(bool death)
	{
		GameObject tempGO = new GameObject("TempAudioStar"); // create the temp object
		tempGO.transform.position = Vector3.zero; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source		
		if (death)
		{
			aSource.clip = deathSound;
		}
		else
		{
			aSource.clip = birthSound;

		}
		aSource.pitch = Random.Range(0.95f, 1.05f);
		aSource.Play(); // start the sound
		// The temporary object lives as long as the clip, so playback is not cut off.
		Destroy(tempGO, aSource.clip.length); // destroy object after clip duration

	}
}
