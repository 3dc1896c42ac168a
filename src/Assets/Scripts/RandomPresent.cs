/*
 * Picks one random bottle that has no key in Serializer.data, other than "Water Bottle", when the
 * present spawns, and saves it as unlocked and chosen right away in Awake. The unwrap sequence is
 * then driven by flags checked in Update. A click with the finger near the present starts the Move
 * and Grow coroutines. When both have set their done flags, Update starts Boom, which swaps the
 * present sprite for the bottle prefab loaded from Resources, plays confetti and starts Dance. A
 * later tap fades the bottle in, and the object destroys itself. If no locked bottle is left, it
 * spawns balloons and destroys itself, and switching unlock mode off finishes the unlock at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomPresent : MonoBehaviour
{
    private GameObject thisBottle;
    private ParticleSystem confettiObj;
    private ParticleSystem unlockfetti;
    private Transform finger;
    private SpriteRenderer sr;
    private SpriteRenderer thisBottleSR;
    private GraphicRaycaster raycaster;
    private BottleUnlockedText buTxt;

    private List<string> lockedBottles;
    private Text newBottle;
    private AudioSource aus;

    /// <summary>
    /// Static, so it is shared by every present: Move sets it true and the finished fade clears it,
    /// and while it is true clicks are ignored.
    /// </summary>
    public static bool wait;
    public GameObject balloon;
    public Sprite present;
    public AudioClip presentFall, presentUnlock;
    public string identity;
    public static bool goBackground = false;
    private bool runOnce3 = false;
    private Vector3 desiredPos = new Vector3(0f, 1f, -6f);
    private Vector3 desiredSize = new Vector3(1.5f, 1.5f, 1.5f);
    private bool doneMoving = false;
    private bool doneGrowing = false;

    private bool hasBoomed = false;
    private bool hasTapped = false;
    /// <summary>
    /// Starts true, so a mouse button already held when the present appears does nothing until it
    /// is released, which clears it in Update's else branch.
    /// </summary>
    private bool freezeClick = true;
    private bool runOnce = true;
    private bool runOnce4 = true;
    private bool runOnce5 = true;
    private bool runOnce6 = true;
    private bool touchedGround = false;
    private float fromLerp;
    private float toLerp;
    private float danceLerp;
    private bool runOnce2 = true;

    private void Awake()
    {
        aus = GetComponent<AudioSource>();
        confettiObj = GameObject.FindWithTag("Confetti").GetComponent<ParticleSystem>();
        unlockfetti = GameObject.FindWithTag("Unlockfetti").GetComponent<ParticleSystem>();
        confettiObj.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        unlockfetti.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        PlayerPrefs.SetInt("InitialUnlock", 1);
        // Each exit path below (no bottle left, unlock mode turned off, fade finished) calls
        // GameController.LessPresent to balance this call.
        GameController.PlusPresent();

        CustomizeButton.canExit = false;

        buTxt = GameObject.FindWithTag("BottleUnlockedText").GetComponent<BottleUnlockedText>();
        GameObject.FindWithTag("HighlightGift").GetComponent<HighlightPosition>().Stop();

        raycaster = GameObject.FindWithTag("MainCanvas").GetComponent<GraphicRaycaster>();

        // find finger
        finger = GameObject.FindWithTag("UnlockFinger").transform;

        // text
        newBottle = GameController.GiveNewBottle();
        newBottle.text = " ";

        lockedBottles = new List<string>();

        GameObject bottlesPanel = GameController.GiveBottlesPanel();
        int n = bottlesPanel.transform.childCount;
        for (int i = 0; i < n; i++)
        {
            string id = bottlesPanel.transform.GetChild(i).GetComponent<BottleUnlocker>().gameObject.name;
            // A child counts as locked when its name is not a key in the saved data.
            if (!Serializer.data.ContainsKey(id) && id != "Water Bottle")
            {
                lockedBottles.Add(id);
            }
        }

        if (lockedBottles.Count > 0)
            identity = lockedBottles[Random.Range(0, lockedBottles.Count)];
        else
            identity = null;

        for (int i = 0; i < n; i++)
        {
            BottleUnlocker bu = bottlesPanel.transform.GetChild(i).GetComponent<BottleUnlocker>();
            if (bu.gameObject.name == identity) bu.isLocked = false;
        }

        // sprite renderer
        Transform child = transform.GetChild(0);
        sr = child.GetComponent<SpriteRenderer>();

        // set the present sprite
        sr.sprite = present;

        // find the bottle prefab
        thisBottle = Resources.Load<GameObject>("BottlesPresent/" + identity);

        bool allUnlocked = false;
        if (identity == null)
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake still runs, and
            // allUnlocked keeps the save block and the lockedBottleAmount decrement from running.
            SpawnBalloons();
            GameController.LessPresent();
            identity = " ";
            allUnlocked = true;

            Destroy(gameObject);  // if nothing unlocked, dont do unlocking logic
        }

        if (!allUnlocked)
        {
            // Save that it's unlocked
            try
            {
                Serializer.data.Add(identity, 1);
                Serializer.SaveData();
            }
            catch
            {
                // Any exception from the add or the save is only logged, so the PlayerPrefs writes
                // below still run.
                Debug.Log(identity + " failed");
            }

            PlayerPrefs.SetInt(identity, 1);
            PlayerPrefs.SetString("ChosenBottle", identity);
            ScrollRectSnap.MakeBottleStart(identity);
        }

        GameController.canAssign = true;
        if (!allUnlocked) GameController.lockedBottleAmount--;
    }

    private void Update()
    {
        if (transform.position.y <= 0.2f)
        {
            // The present counts as landed once its y is at or below 0.2, and runOnce5 limits the
            // fall sound to one play.
            touchedGround = true;
        }

        if (touchedGround && runOnce5)
        {
            runOnce5 = false;
            aus.clip = presentFall;
            aus.pitch = UnityEngine.Random.Range(0.97f, 1.03f);
            aus.Play();
        }

        if (runOnce3 && runOnce4)
        {
            // runOnce3 is set by Move, so the unlock sound plays once, on the first frame after
            // the click starts the sequence.
            aus.clip = presentUnlock;
            aus.pitch = UnityEngine.Random.Range(0.97f, 1.03f);
            aus.Play();
            runOnce4 = false;
        }

        // sprites for bg color change
        sr.color = GameController.GiveCurrentBottle().GetComponent<BottleController>().rainColor;

        // unlock mode turned off before touch
        if (!CustomizeButton.unlockState)
        {
            // Runs whenever unlock mode is off, even in the middle of the animation, and completes
            // the unlock without the tap and fade.
            GameController.LessPresent();
            PlayerPrefs.SetString("ChosenBottle", identity);
            ScrollRectSnap.MakeBottleStart(identity);

            GameController.canAssign = true;
            GameController.MakeBottle();

            unlockfetti.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            confettiObj.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);

            buTxt.Show(identity);

            // Unlock mode is only left when no presents remain and Stars is below 100.
            if (GameController.presentAmount <= 0 && PlayerPrefs.GetInt("Stars") < 100)
                CustomizeButton.ExitUnlockMode();

            PlayerPrefs.SetInt("FirstUnlock", 1);
            Destroy(gameObject);
        }

        bool click = Input.GetMouseButton(0);
        Vector3 fingerPos = finger.position;

        if (click && !wait)
        {
            // The click only counts inside a 6 by 6 box around the present, so a present at (0, 2)
            // accepts x in (-3, 3) and y in (-1, 5); holding outside it sets freezeClick, so
            // dragging in does nothing until release.
            if (!((fingerPos.y < transform.position.y + 3f) && (fingerPos.y > transform.position.y - 3f) &&
                (fingerPos.x < transform.position.x + 3f) && (fingerPos.x > transform.position.x - 3f)))
            {
                freezeClick = true;
            }

            if (!freezeClick && runOnce)
            {
                runOnce = false;

                GameController.BGFFEnable();

                goBackground = true;
                // Move lerps only x and y, so z must already equal desiredPos.z (-6), or the
                // position comparison in Move would never succeed; turning off Rigidbody2D
                // simulation stops physics from fighting the lerp.
                transform.position = new Vector3(transform.position.x, transform.position.y, -6f);
                GetComponent<Rigidbody2D>().simulated = false;
                StartCoroutine(Move());
                StartCoroutine(Grow());
            }
        }
        else
        {
            freezeClick = false;
        }

        if (doneMoving && doneGrowing)
        {
            // Both flags are cleared before Boom starts, so Boom runs only once.
            doneMoving = false;
            doneGrowing = false;
            StartCoroutine(Boom());
        }

        if (hasBoomed)
        {
            // Keeps child 1 upright while Dance rocks the parent.
            transform.GetChild(1).rotation = Quaternion.identity;

            if (runOnce6)
            {
                runOnce6 = false;
                Invoke("MakeBottle", 0.05f);
            }

            if (Input.GetMouseButtonDown(0))
            {
                // GetMouseButtonDown is true only on the frame of a press, so a fresh tap after
                // the boom is needed.
                hasTapped = true;
            }

            if (hasTapped)
            {
                goBackground = false;
                // fade in
                thisBottleSR.color = new Color(1f, 1f, 1f, Mathf.Lerp(sr.color.a, 1f, 3.5f * Time.deltaTime));

                // when fully faded in
                if (thisBottleSR.color == Color.white)
                {
                    // Reached once Unity's approximate Color equality treats the bottle as opaque
                    // white; the present is then counted off, UI input is restored, and the object
                    // is destroyed.
                    GameController.LessPresent();

                    newBottle.text = " ";
                    wait = false;
                    raycaster.enabled = true;

                    if (GameController.presentAmount <= 0 && PlayerPrefs.GetInt("Stars") < 100)
                        CustomizeButton.ExitUnlockMode();

                    confettiObj.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                    unlockfetti.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                    PlayerPrefs.SetInt("FirstUnlock", 1);
                    Destroy(gameObject);
                }
            }
        }
    }

    private void MakeBottle()
    {
        GameController.MakeBottle();
    }

    IEnumerator Boom()
    {
        sr.gameObject.SetActive(false);
        GameObject go = Instantiate(thisBottle, Vector3.zero, Quaternion.identity);
        // SetParent keeps the world position by default, so the bottle stays at the world origin
        // under the present.
        go.transform.SetParent(transform);
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        thisBottleSR = go.GetComponent<SpriteRenderer>();
        PlayerPrefs.SetString("ChosenBottle", identity);
        ScrollRectSnap.MakeBottleStart(identity);
        GameController.canAssign = true;

        transform.localScale = Vector3.one;
        newBottle.text = identity + " unlocked!";
        // A 1 degree tilt lands Dance's first angle reading in its 0.9 to 300 band, so the swing
        // starts toward -1.
        transform.eulerAngles = new Vector3(0f, 0f, 1f);
        confettiObj.Play();
        unlockfetti.Play();
        // Only the unlock burst is cut after 0.4 seconds; confettiObj keeps playing until the fade
        // finishes.
        Invoke("StopFetti", 0.4f);

        StartCoroutine(Dance());

        GameController.canGrow = false;
        hasBoomed = true;
        yield break;
    }

    IEnumerator Move()
    {
        runOnce3 = true;
        wait = true;
        raycaster.enabled = false;
        sr.sortingOrder = 2;
        // With t = 5 * deltaTime at 60 fps (about 0.083), each frame covers about 8% of the
        // remaining gap, and Unity's approximate Vector3 equality ends the loop once the position
        // is close.
        while (transform.position != desiredPos)
        {
            float newX = Mathf.Lerp(transform.position.x, desiredPos.x, 5f * Time.deltaTime);
            float newY = Mathf.Lerp(transform.position.y, desiredPos.y, 5f * Time.deltaTime);
            transform.position =  new Vector3(newX, newY, transform.position.z);
            yield return null;
        }
        doneMoving = true;
        yield break;
    }

    IEnumerator Grow()
    {
        while (transform.localScale != desiredSize)
        {
            float newX = Mathf.Lerp(transform.localScale.x, desiredSize.x, 5f * Time.deltaTime);
            // Scale stays uniform, since only the x component is lerped and copied to all three
            // axes.
            transform.localScale = new Vector3(newX, newX, newX);
            yield return null;
        }
        doneGrowing = true;
        yield break;
    }

    IEnumerator Dance()
    {
        while (true)
        {
            // Euler z reads back in 0 to 360, so -1 degrees reads as 359; the 300 to 359.1 band
            // maps that back to -1 so the direction can flip.
            float angle = transform.rotation.eulerAngles.z;
            if (angle >= 0.9f && angle < 300f)
            {
                fromLerp = 1f;
                toLerp = -1f;
                if (runOnce2)
                {
                    runOnce2 = false;
                    // runOnce2 alternates, so danceLerp resets only when the direction changes; at
                    // 4 * deltaTime it reaches 1 after 0.25 seconds, and Lerp then holds at the
                    // target until the next flip.
                    danceLerp = 0;
                }
            }
            if (angle >= 300f && angle <= 359.1f)
            {
                angle = -1f;
            }
            if (angle <= -1f)
            {
                fromLerp = -1f;
                toLerp = 1f;
                if (!runOnce2)
                {
                    runOnce2 = true;
                    danceLerp = 0;
                }
            }
            
            float zAngle = Mathf.Lerp(fromLerp, toLerp, danceLerp += 4f * Time.deltaTime);
            transform.localEulerAngles = new Vector3(0f, 0f, zAngle);
            yield return null;
        }
    }

    private void StopFetti()
    {
        unlockfetti.Stop();
    }

    private void SpawnBalloons()
    {
        for (int i = 0; i < Random.Range(5, 9); i++)
        {
            Vector3 dirVector = new Vector2(Random.Range(-2, 2), Random.Range(0, -5));
            // Each balloon is placed at an offset from the balloon prefab's own position.
            Instantiate(balloon, balloon.transform.position + dirVector, Quaternion.identity);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Moving the finger off the present's trigger also clears freezeClick, so the next held
        // frame inside the box can start the sequence.
        if (collision.name == "UnlockFinger")
        {
            freezeClick = false;
        }
    }
}
