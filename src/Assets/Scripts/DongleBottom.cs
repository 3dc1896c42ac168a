/*
 * Lets the player drag a jointed dongle down with the unlock finger to spend 100 stars on a
 * present. Awake looks up several tagged scene objects and saves the connected anchor of each
 * hinge in the dongle. Update makes this object follow the pointer while the finger is inside its
 * trigger. When the object is pulled below the line with at least 100 saved stars, Update deducts
 * the stars, spawns the present and runs Slurp. Slurp frees the hinges and the bottom joint, drags
 * the object down for half a second through MoveDown, then restores the saved anchors and re-arms
 * the unlock after another half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DongleBottom : MonoBehaviour
{
    public GameObject present;
    public Text minus100;
    public AudioClip dongleClip, unlockDongleClip;

    Vector3 unlockPos, spawnPos;
    Camera cam;
    Transform dongle;
    Vector2[] connectedAnchors;
    DistanceJoint2D bottom;
    HingeJoint2D[] dongleHinges;
    AudioSource aus;

    bool entered, letGo, go;
    /// <summary>
    /// runOnce blocks a second unlock until Slurp finishes. runOnce2 is reset when the finger
    /// leaves the trigger and runOnce3 when the button is released, so the dongle sound plays once
    /// per entry during each press.
    /// </summary>
    bool runOnce3, runOnce = true, runOnce2 = true;

    void Awake()
    {
        aus = GetComponent<AudioSource>();
        unlockPos = GameObject.FindWithTag("Line 1").transform.position;
        bottom = GameObject.FindWithTag("Bottom").GetComponent<DistanceJoint2D>();
        spawnPos = GameObject.FindWithTag("SpawnPos").transform.position;
        cam = Camera.main;
        dongle = transform.parent;

        // The first child is left out, and each later child's hinge is stored one index lower. A
        // dongle with 5 children therefore yields 4 hinges and 4 saved anchors.
        int num = dongle.childCount - 1;
        connectedAnchors = new Vector2[num];
        dongleHinges = new HingeJoint2D[num];
        for (int i = 0; i < connectedAnchors.Length; i++)
        {
            dongleHinges[i] = dongle.GetChild(i + 1).GetComponent<HingeJoint2D>();
            connectedAnchors[i] = dongleHinges[i].connectedAnchor;
        }
    }

    void Update()
    {
        Vector3 pos = cam.ScreenToWorldPoint(Input.mousePosition);
        bool down = Input.GetMouseButton(0);

        if (!down)
        {
            runOnce3 = true;
            entered = false;
        }
        // The drag is followed only down to 2.5 units below the unlock line, and not while Slurp
        // runs or RandomPresent.wait is set.
        if (pos.y >= (unlockPos.y - 2.5f) && entered == true && letGo == false && RandomPresent.wait == false)
        {
            transform.position = pos + new Vector3(0, 0, 10);
        }
        // The unlock fires 0.5 units below the line. For example, with the line at y = 4, the held
        // pointer must reach y = 3.5 or lower.
        if (pos.y <= (unlockPos.y - 0.5f) && runOnce == true && entered == true && PlayerPrefs.GetInt("Stars") >= 100)
        {
            runOnce = false;
            StarButton.Dance();
            StartCoroutine(Slurp());
            RandomBottle();
            aus.clip = unlockDongleClip;
            aus.Play();
        }
    }

    /// <summary>
    /// Keeps the star count the same in PlayerPrefs, StarButton and Serializer before saving both
    /// stores; for example, 130 stars become 30. The present spawns at SpawnPos shifted left by up
    /// to one unit.
    /// </summary>
    void RandomBottle()
    {
        int oldStars = PlayerPrefs.GetInt("Stars");
        int newStars = oldStars - 100;
        PlayerPrefs.SetInt("Stars", newStars);
        StarButton.starAmount = newStars;
        Serializer.data["Stars"] = newStars;
        Serializer.SaveData();
        PlayerPrefs.Save();
        MinusStars();
        Instantiate(present, spawnPos + new Vector3(Random.Range(-1f, 0), 0), Quaternion.identity);
    }

    void MinusStars()
    {
        minus100.enabled = true;
        Invoke("Disable", 2f);
    }

    void Disable()
    {
        minus100.enabled = false;
    }

    IEnumerator Slurp()
    {
        letGo = true;

        // Auto-configured anchors let the hinges follow the body as it moves down instead of
        // pulling it back.
        for (int i = 0; i < connectedAnchors.Length; i++)
        {
            dongleHinges[i].autoConfigureConnectedAnchor = true;
            bottom.enabled = false;
        }
        go = true;
        StartCoroutine(MoveDown());
        yield return new WaitForSeconds(0.5f);
        go = false;

        // Restoring the anchors saved in Awake pulls the chain back to its rest shape once the
        // downward drag stops.
        for (int i = 0; i < connectedAnchors.Length; i++)
        {
            dongleHinges[i].autoConfigureConnectedAnchor = false;
            dongleHinges[i].connectedAnchor = connectedAnchors[i];
            bottom.enabled = true;
        }

        yield return new WaitForSeconds(0.5f);
        letGo = false;
        runOnce = true;
    }

    IEnumerator MoveDown()
    {
        while (go == true)
        {
            Vector3 pos = transform.position;
            // Lerp toward a point 3.5 units lower moves the object down by 3.5 × 1.5 × deltaTime.
            // With deltaTime 0.02 that is 0.105 units per physics step.
            float newY = Mathf.Lerp(pos.y, pos.y - 3.5f, 1.5f * Time.deltaTime);

            transform.position = new Vector3(pos.x, newY, pos.z);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Stay rather than Enter sets entered again on every physics step that the finger overlaps.
    /// Update clears entered when the button is up.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "UnlockFinger")
        {
            entered = true;
            if (runOnce2 == true && runOnce3 == true)
            {
                runOnce3 = false;
                runOnce2 = false;
                aus.clip = dongleClip;
                aus.Play();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "UnlockFinger")
        {
            runOnce2 = true;
        }
    }
}
