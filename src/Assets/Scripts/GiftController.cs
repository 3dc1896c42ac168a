/*
 * Drives a timed star gift button: outside a round, Update checks each frame whether the stored
 * gift time has passed, shows a countdown or lets the button swing, and moves the shared highlight
 * to the gift or the customize button. The last gift time is kept in PlayerPrefs as a string and
 * the wait in minutes as "NextGift" in both PlayerPrefs and Serializer.data, which Start copies
 * into PlayerPrefs. Clicking a ready gift adds stars in three stores, spawns one star object per
 * loop pass, picks the next wait and saves.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GiftController : MonoBehaviour
{
    public static Vector3 pos;
    private AudioSource auss;
    public GameObject starGift;
    private DateTime nowTime;
    public Transform customize;
    public static Color bgColor;
    private Transform tf;
    private CustomizeButton csb;
    public HighlightPosition highlight;
    private SpriteRenderer highlightSR;
    public static bool canGift;
    private Image img;
    public Sprite giftSprite;
    private Color startColor;
    private DateTime timeGifted;
    private Button bttn;
    /// <summary>
    /// Each guards one highlight move in HighlightPos and fires once until set back to true.
    /// </summary>
    public static bool runOnce3 = true, runOnce4 = true; 
    /// <summary>
    /// From the fourth gift, waits are drawn between 35 and 49 minutes and amounts from 68 to 79
    /// stars; fromLerp, toLerp and a hold the swing bounds and progress for Dance.
    /// </summary>
    private float minAmount = 68, maxAmount = 79, minTime = 35, maxTime = 49, fromLerp = -10, toLerp = 10, giftAmount, a;
    private bool runOnce = true, runOnce2 = true;
    public Text giftAmountText, giftTimer;

    private void Awake()
    {
        auss = GetComponent<AudioSource>();

        bttn = GetComponent<Button>();
        img = GetComponent<Image>();
        tf = img.transform;

        highlightSR = highlight.GetComponent<SpriteRenderer>();

        startColor = img.color;

        // If the stored string is missing or does not parse, timeGifted stays at DateTime's
        // default value.
        DateTime.TryParse(PlayerPrefs.GetString("TimeGifted"), out timeGifted);

        giftAmountText.enabled = false;

        pos = transform.position;

        bttn.onClick.AddListener(GiftMe);
    }
    void Start()
    {
        StartCoroutine(Dance());
        giftAmountText.enabled = false;
        csb = customize.GetComponent<CustomizeButton>();

        // On the first run the first gift is ready one minute from now.
        if (!Serializer.data.ContainsKey("NextGift")) {
            Serializer.data.Add("NextGift", 1);
            PlayerPrefs.SetFloat("NextGift", 1);
            timeGifted = DateTime.Now;
            PlayerPrefs.SetString("TimeGifted", timeGifted.ToString());
            Serializer.SaveData();
        } else {
            // On later runs Serializer.data holds the wait and overwrites the PlayerPrefs copy.
            PlayerPrefs.SetFloat("NextGift", Serializer.data["NextGift"]);
        }
    }

    void Update()
    {
        if (!GameController.gameState)
        {
            CheckGift();
            HighlightPos();
        } else {
            highlightSR.enabled = false;
        }
    }

    void HighlightPos()
    {
        int initialUnlock = PlayerPrefs.GetInt("InitialUnlock");
        int starAmount = PlayerPrefs.GetInt("Stars");
        highlightSR.enabled = true;

        // The highlight goes to a ready gift first; otherwise, before the first unlock, with at
        // least 100 stars and the customize button's red highlight off, it goes to the customize
        // button.
        if (canGift)
        {
            if (runOnce3)
            {
                runOnce3 = false;
                highlight.target = transform.position;
                StartCoroutine(highlight.Go());
            }
        }
        else if (initialUnlock == 0 && starAmount >= 100 && runOnce4 && !csb.redHighlight.enabled)
        {
            runOnce4 = false;
            highlight.target = customize.position;
            StartCoroutine(highlight.Go());
        }
    }

    void CheckGift()
    {
        // Example: a gift made at time T with NextGift 3 is ready at T plus 3 minutes; with 1
        // minute 30 seconds left the timer shows 01:30.
        DateTime giftTime = timeGifted.AddMinutes(PlayerPrefs.GetFloat("NextGift"));
        nowTime = DateTime.Now;
        TimeSpan timeLeft = giftTime - nowTime;

        // Ready once both the minute and second parts of the remaining span are zero or negative.
        if (timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0) {
            canGift = true;
        }
        else {
            canGift = false;
        }

        if (!canGift)
        {
            int min = timeLeft.Minutes, sec = timeLeft.Seconds;
            giftTimer.text = min.ToString("00") + ":" + sec.ToString("00");

            // While waiting, the button is held upright and runOnce re-armed so the swing restarts
            // when the gift becomes ready.
            tf.localEulerAngles = Vector3.zero;
            runOnce = true;
            img.sprite = giftSprite;
        }
        else
        {
            //COLOR
            if (highlightSR.color.a >= 0.9f) {
                // The gift takes the background color while the highlight is nearly opaque, and
                // its start color otherwise.
                img.color = bgColor;
            } else {
                img.color = startColor;
            }
            img.sprite = giftSprite;
            giftTimer.text = string.Empty;

            // Starts Dance once per ready period; Dance loops by itself while canGift stays true.
            if (runOnce)
            {
                runOnce = false;
                StartCoroutine(Dance());
            }
        }
    }

    /// <summary>
    /// Swings the button between -10 and 10 degrees; a grows by 4 per second, so a swing takes a
    /// quarter second, and Mathf.Lerp holds the end angle once a passes 1 until the angle check
    /// turns it.
    /// </summary>
    IEnumerator Dance()
    {      
        while (canGift)
        {
            // eulerAngles reports z in 0..360, so -10 degrees reads as 350; angles from 300 to
            // 350.1 are treated as -10 to detect the left end.
            float angle = tf.rotation.eulerAngles.z;

            if (angle >= 9.9f && angle < 300f)
            {
                fromLerp = 10f;
                toLerp = -10f;

                // runOnce2 records the direction so a is reset only on the frame the swing turns,
                // not on every frame at the end.
                if (runOnce2)
                {
                    runOnce2 = false;
                    a = 0;
                }
            }

            if (angle >= 300f && angle <= 350.1f) {
                angle = -10;
            }
            if (angle <= -10f)
            {
                fromLerp = -10f;
                toLerp = 10f;

                if (!runOnce2)
                {
                    runOnce2 = true;
                    a = 0;
                }
            }

            float zAngle = Mathf.Lerp(fromLerp, toLerp, a += 4 * Time.deltaTime);
            tf.localEulerAngles = new Vector3(0, 0, zAngle);
            yield return null;
        }
    }


    void GiftMe()
    {
        // Waits after the first three gifts are 3, 15 and 30 minutes, then random; the Gift1 to
        // Gift3 keys count gifts given.
        if (canGift)
        {
            if (!Serializer.data.ContainsKey("Gift1")) {
                PlayerPrefs.SetFloat("NextGift", 3);
                Serializer.data["NextGift"] = 3;
                Serializer.data.Add("Gift1", 0);
            } else if (!Serializer.data.ContainsKey("Gift2")) {
                PlayerPrefs.SetFloat("NextGift", 15);
                Serializer.data["NextGift"] = 15;
                Serializer.data.Add("Gift2", 0);
            } else if (!Serializer.data.ContainsKey("Gift3")) {
                PlayerPrefs.SetFloat("NextGift", 30);
                Serializer.data["NextGift"] = 30;
                Serializer.data.Add("Gift3", 0);
            } else {
                float nextGiftTime = UnityEngine.Random.Range(minTime, maxTime);
                PlayerPrefs.SetFloat("NextGift", nextGiftTime);
                // Serializer.data keeps whole minutes, so a drawn 40.7 is stored as 40, and that
                // is what Start loads on the next launch.
                Serializer.data["NextGift"] = (int)nextGiftTime;
            }

            // The first gift gives 100 stars, the second 71, later ones a random amount between 68
            // and 79.
            if (!Serializer.data.ContainsKey("InitialGift")) {
                Serializer.data.Add("InitialGift", 0);
                PlayerPrefs.SetInt("InitialGift", 1);
                giftAmount = 100;
            }
            else if (!Serializer.data.ContainsKey("2ndGift")) {
                Serializer.data.Add("2ndGift", 0);
                giftAmount = 71;
            }
            else {
                giftAmount = UnityEngine.Random.Range(minAmount, maxAmount);
            }

            giftAmountText.text = "+" + giftAmount.ToString("F0");
            giftAmountText.enabled = true;
            for (int i = 0; i < giftAmount; i++)
            {
                Instantiate(starGift);
            }
            // The same new total goes to PlayerPrefs, the live StarButton count and
            // Serializer.data so they stay in step.
            int oldStars = PlayerPrefs.GetInt("Stars");
            PlayerPrefs.SetInt("Stars", oldStars + (int)giftAmount);
            StarButton.starAmount = StarButton.starAmount + (int)giftAmount;
            Serializer.data["Stars"] = oldStars + (int)giftAmount;

            Invoke("DisableGiftAmountText", 2f);

            // nowTime comes from the last CheckGift call and starts the next wait.
            timeGifted = nowTime;
            PlayerPrefs.SetString("TimeGifted", timeGifted.ToString());
            Serializer.SaveData();
            PlayerPrefs.Save();

            highlight.Stop();
            img.color = startColor;

            auss.Play();
        }
    }

    void DisableGiftAmountText()
    {
        giftAmountText.enabled = false;
    }
}
