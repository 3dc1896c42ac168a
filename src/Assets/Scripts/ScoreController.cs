/*
 * Turns the time spent in the current round into an integer score shown in the attached Text, and
 * keeps the high score in sync between Serializer.data and PlayerPrefs. Update copies
 * GameController.gameState each frame. While it is true, ManageTime counts up from the round's
 * start. On the first frame it is false, the round is closed once, either by recording a new best
 * with confetti and sound or by showing the stored best.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    private Text scoreText;
    public Scorefetti scorefetti;
    public ParticleSystem confetti;
    public Text bestText;
    public Text newBest;

    private float startTime;
    private float elapsedTime;
    private float previousTime;

    /// <summary>
    /// Sum of all round times so far; previousTime holds the total as of the last round end.
    /// </summary>
    public static float elapsedTotalTime = 0f;

    public static float scoreInt = 0f;
    private bool gameState;
    public static Color defaultColor = new Color32(191, 191, 191, 255);
    public static float scoreFloat = 0f;
    private bool hold = false;
    public static float hiScoreFloat = 0f;
    public static Color color;
    private AudioSource aus;
    public AudioClip scorefettiClip, clockClip;
    /// <summary>
    /// The score from the last frame, used to play the clock tick only when the integer changes.
    /// </summary>
    private float oldInt;
    private bool runOnce = true;
    private bool runOnce2 = true;
    bool runOnce3 = true;

    void Awake()
    {
        scoreText = GetComponent<Text>();
        aus = GetComponent<AudioSource>();
        scoreText.supportRichText = true;
    }

    private void Start()
    {
        // The saved data is the source of truth: PlayerPrefs is rewritten from it, and the first
        // run seeds both with 0.
        if (!Serializer.data.ContainsKey("Highscore"))
        {
            Serializer.data.Add("Highscore", 0);
            Serializer.SaveData();
            PlayerPrefs.SetFloat("Highscore", 0f);
            PlayerPrefs.Save();
        }
        else
        {
            int holder;
            Serializer.data.TryGetValue("Highscore", out holder);
            PlayerPrefs.SetFloat("Highscore", holder);
            PlayerPrefs.Save();
        }

        hiScoreFloat = PlayerPrefs.GetFloat("Highscore", 0f);
    }

    void Update()
    {
        gameState = GameController.gameState;
        ManageTime();

        // Buttons stay hidden until the best score reaches at least 2.
        if (hiScoreFloat < 2f)
        {
            ButtonPosition.hideButtons = true;
        }
        else
            ButtonPosition.hideButtons = false;
    }

    void OnDisable()
    {
        newBest.text = " ";
        bestText.text = " ";

        if (confetti)
            confetti.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    void OnEnable()
    {
        newBest.text = "new best!";
        bestText.text = "best";
    }

    void ManageTime()
    {
        if (gameState)
        {
            if (confetti.isPlaying)
                confetti.Stop();

            hold = false;
            bestText.enabled = false;
            newBest.enabled = false;

            if (runOnce)
            {
                startTime = Time.time;
                runOnce = false;
            }

            elapsedTime = Time.time - startTime;
            elapsedTotalTime = elapsedTime + previousTime;

            // The score counts from 1, so 0 to 0.99 seconds shows 1 and 2.5 seconds shows 3.
            scoreInt = (int)elapsedTime + 1;
            scoreFloat = elapsedTime + 1;
            scoreText.text = scoreInt.ToString();

            if (scoreInt > hiScoreFloat)
            {
                // runOnce2 resets only when the game stops, so the scorefetti plays once per round
                // when the best is passed.
                if (runOnce2)
                {
                    StartCoroutine(scorefetti.Go());
                    runOnce2 = false;
                    aus.clip = scorefettiClip;
                    PlaySound();
                    scoreText.color = color;
                    scoreText.fontSize = 9;
                }
            }
            else if (runOnce3)
            {
                runOnce3 = false;
                scoreText.color = defaultColor;
                scoreText.fontSize = 8;
            }

            // With a best of 5, reaching 6 plays the scorefetti but no tick; from 7 on, each new
            // second ticks.
            if (scoreInt != oldInt && scoreInt != 1f && scoreInt > hiScoreFloat + 1f)
            {
                aus.clip = clockClip;
                aus.volume = 0.2f;
                aus.Play();
            }

            oldInt = scoreInt;
        }
        else
        {
            runOnce2 = true;
            runOnce3 = true;

            if (!runOnce)
            {
                // Runs once per round end and adds the finished round to the cumulative total.
                runOnce = true;
                previousTime = elapsedTotalTime;
            }

            if (!hold)
            {
                // hold keeps this end-of-round branch from running more than once until the next
                // round clears it.
                if (scoreInt > hiScoreFloat)
                {
                    confetti.Play();
                    newBest.enabled = true;
                    bestText.enabled = false;
                    aus.clip = GameController.currentBottleStatic.GetComponent<BottleController>().confettiClip;
                    aus.pitch = UnityEngine.Random.Range(0.97f, 1.03f);
                    aus.volume = 0.7f;
                    aus.Play();
                    // The best is stored truncated to an int in both stores, matching the integer
                    // score shown.
                    PlayerPrefs.SetFloat("Highscore", (int)scoreInt);
                    Serializer.data["Highscore"] = (int)scoreInt; // changes value associated with a key
                    Serializer.SaveData();
                    PlayerPrefs.Save();
                    hiScoreFloat = (int)scoreInt;
                }
                else
                {
                    scoreText.text = hiScoreFloat.ToString();
                    newBest.enabled = false;
                    bestText.enabled = true;
                }
                hold = true;
            }
        }
    }

    private void PlaySound()
    {
        aus.pitch = UnityEngine.Random.Range(0.97f, 1.03f);
        aus.volume = 1f;
        aus.Play();
    }
}
