/*
 * Flies a star every frame from the object tagged GiftStars to the star counter. On arrival it
 * refreshes the counter text from the saved Stars value, plays a one-shot sound and destroys
 * itself. Awake draws a random speed and sideways bow for each instance, so stars spawned together
 * take different paths.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarGiftController : MonoBehaviour
{
    public AudioClip star;

    Text starCounter;
    Vector3 starCounterPos, v3StartPos, giftPos;
    float t1, realFXFactor, speed, fXFactor = 6, speedMin = 7, speedMax = 25;

    void Awake ()
    {
        starCounter = GameObject.FindGameObjectWithTag("StarCounter").GetComponent<Text>();
        // Float Random.Range gives a speed between 7 and 25 and a bow between -6 and 6.
        speed = Random.Range(speedMin, speedMax);
        realFXFactor = Random.Range(-fXFactor, fXFactor);
    }

    void Start()
    {
        starCounterPos = starCounter.transform.parent.position;
        giftPos = GameObject.FindGameObjectWithTag("GiftStars").transform.position;
        v3StartPos = giftPos;
    }

    void Update ()
    {
        ReachStarCounter();
	}

    void ReachStarCounter()
    {
        // The fraction grows by 0.08 × speed per second. At speed 7 it reaches 1 after about 1.8
        // s, and at speed 25 after 0.5 s.
        MoveObject(Mathf.Lerp(0, speed, t1 += 0.08f * Time.deltaTime));

        // Arrival is judged by height alone, so the star counts as arrived once it is level with
        // or above the counter.
        if (transform.position.y >= starCounterPos.y)
        {
            starCounter.text = PlayerPrefs.GetInt("Stars").ToString();
            PlayClipAt();
            Destroy(gameObject, 0f);
        }
    }

    void MoveObject(float fFraction)
    {
        Vector3 v3Diff = starCounterPos - v3StartPos;
        Vector3 v3New = v3StartPos;
        // A negative realFXFactor bows the path left, and a positive one bows it right.
        v3New.x += (v3Diff.x * fFraction + Mathf.Sin(fFraction * Mathf.PI) * realFXFactor);
        v3New.y += (v3Diff.y * fFraction);
        v3New.z += (v3Diff.z * fFraction);
        transform.position = v3New;
    }

    void PlayClipAt()
    {
        GameObject tempGO = new GameObject("TempAudioStar"); // create the temp object
        tempGO.transform.position = Vector3.zero; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
        aSource.clip = star; // define the clip
        aSource.pitch = Random.Range(0.95f, 1.05f);
        aSource.Play(); // start the sound
        // The temporary object is destroyed once the star clip has played through.
        Destroy(tempGO, star.length); // destroy object after clip duration
    }
}
