/*
 * Runs the main loop of the bottle game: each frame it reads shared static flags set by other
 * scripts (round running, bottle respawn request, unlock and customize modes, balloon and present
 * counts). From them it respawns the chosen bottle after a round ends, switches which UI objects
 * show for the play, customize and unlock screens, and spawns stars while a round runs. The chosen
 * prefab is found by matching the stored "ChosenBottle" name against the prefab list. Each spawned
 * bottle's colors are pushed to particles, UI, camera and other scripts' static color fields.
 * Other scripts reach it through the static helpers at the end, such as GameOn, MakeBottle and the
 * balloon and present counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameObject currentBottleStatic;
    public static GameObject bottlesPanel;
    private static Text newBottleStat;
    public static Text bestText;

    /// <summary>
    /// Filled in Awake from instance fields so the static GiveFinger and BGFFEnable can use them
    /// without a reference to this component.
    /// </summary>
    private static CircleCollider2D fingerColl;
    private static GameObject bgff;

    public GameObject bgf;
    private Camera cam;
    private GameObject bottle;
    private BottleController bc;
    private GameObject currentBottle;

    public GameObject scoreObj, bestObj, giftObj, fingerObj, foregroudObj, customizeCanvas;

    public SpriteRenderer arrow;

    /// <summary>
    /// Starts true so the first BottleSpawner call spawns a bottle; MakeBottle sets it again and a
    /// spawn clears it at once, so each request yields one bottle.
    /// </summary>
    public static bool canMakeBottle = true;

    public GameObject[] bottlesResources;

    public Text newBest, challenge, challenge2, newBottle, scoreObjText, allBottlesTextText;

    private string[] bottlesResourcesNames;

    public static int balloons = 0, lockedBottleAmount = 0, presentAmount = 0;
    public static bool balloonsSpawned = false;

    public GameObject unlockerObj;
    public GameObject buyLine;

    public Button customizeButton;
    public Image customizeButtonImg;

    public GameObject holdHere, holdHere2;

    public static bool gameState;

    private float nextStarTime, minNextStar, maxNextStar;

    public SpriteRenderer pompom;
    public GameObject star;

    public ParticleSystem confetti, rain, scorefetti, hail, wind, unlockfetti;
    public SpriteRenderer highlight;

    /// <summary>
    /// run1 guards the unlock screen and run2 the customize screen in CanvasController; run3 below
    /// guards the play screen.
    /// </summary>
    private bool run1, run2;
    /// <summary>
    /// Star gaps in seconds: at score 0 the gap is drawn between 4 and 10, shrinking linearly to
    /// between 2 and 5 at score 90.
    /// </summary>
    private float minNextStarMin = 4f, minNextStarMax = 2f, maxNextStarMin = 10f, maxNextStarMax = 5f;
    public static bool canGrow = false;

    public static bool canAssign = false;

    private void Awake()
    {
        cam = Camera.main;
        fingerColl = fingerObj.GetComponent<CircleCollider2D>();
        bottlesPanel = GameObject.FindWithTag("BottlesPanel");
        bgff = bgf;
        newBottleStat = newBottle;

        // Names are cached once so AssignBottle can compare them with the stored choice on each
        // call.
        bottlesResourcesNames = new string[bottlesResources.Length];

        for (int i = 0; i < bottlesResources.Length; i++)
        {
            bottlesResourcesNames[i] = bottlesResources[i].name;
        }

        // On first launch the "Initial" key is absent, reads as 0, and the default bottle is
        // stored as the choice.
        if (PlayerPrefs.GetInt("Initial") == 0)
        {
            PlayerPrefs.SetString("ChosenBottle", "Water Bottle");
            PlayerPrefs.SetInt("Initial", 1);
        }
        if (PlayerPrefs.GetString("ChosenBottle") == null)
            PlayerPrefs.SetString("ChosenBottle", "Water Bottle");

        // Must run before Start, because Start's first BottleSpawner call instantiates the prefab
        // chosen here.
        AssignBottle();

        Input.multiTouchEnabled = false;

        bestText = GameObject.Find("Best").GetComponent<Text>();

        gameState = false;
        // The first star time falls between 2 and 4 seconds of the score clock.
        nextStarTime = Random.Range(minNextStarMin, minNextStarMax);
    }

    void Start()
    {
        BottleSpawner();
        CanvasController();
    }

    bool runOnce = true;
    bool run3 = true;
    void Update()
    {
        if (gameState)
        {

            // runOnce makes this block run once per round: it is cleared on the first running
            // frame and re-armed when the round stops.
            if (runOnce)
            {
                runOnce = false;

                if (PlayerPrefs.GetInt("FirstUnlock") != 0) {
                    PlayerPrefs.SetInt("KillSecondFinger", 1);
                }
            }
        }
        else
        {
            runOnce = true;
        }

        //SETTING UNLOCKE STATE VISIBILITY
        if (!gameState)
        {
            // While unlocking, the customize button is hidden as long as any present remains and
            // shown otherwise; outside unlock mode it is shown.
            if (CustomizeButton.unlockState) //ON UNLOCK
            {
                if (presentAmount > 0)
                {
                    customizeButton.enabled = false;
                    customizeButtonImg.enabled = false;
                }
                else
                {
                    customizeButton.enabled = true;
                    customizeButtonImg.enabled = true;
                }
            }
            else //OFF UNLOCK
            {
                customizeButton.enabled = true;
                customizeButtonImg.enabled = true;
            }
        }

        //PREVENT NO STARS
        if (StarButton.starAmount <= 100 && balloons <= 0 && balloonsSpawned)
        {
            // With 100 stars or fewer, no balloons left and balloons having been spawned, unlock
            // mode is left; clearing balloonsSpawned first makes this fire once.
            balloonsSpawned = false;
            CustomizeButton.ExitUnlockMode();
        }

        if (balloons <= 0)
        {
            // Whenever the count reaches zero or below the spawned flag drops, which also hides
            // the all-bottles text below.
            balloonsSpawned = false;
        }

        //HIGHLIGHT
        if (CustomizeButton.customizeState || CustomizeButton.unlockState)
        {
            highlight.enabled = false;
        }
        else
        {
            highlight.enabled = true;
        }

        //ALL BOTTLES TEXT
        if (balloonsSpawned)
        {
            allBottlesTextText.enabled = true;
        }
        else
        {
            allBottlesTextText.enabled = false;
        }

        // A border hit ends the round and the borders are reset so the next frame does not end it
        // again; a new bottle still waits for MakeBottle.
        if (BorderController.hitBorders)
        {
            gameState = false;
            BorderController.ResetBorders();
        }

        // Runs after the round-end check so the same frame already sees the stopped state.
        BottleSpawner();
        CanvasController();
    
        // canAssign is a one-frame request to re-read the chosen bottle; the new prefab is used on
        // the next spawn, not on the bottle already in the scene.
        if (canAssign) {
            canAssign = false;
            AssignBottle();
        }

    }

    public static GameObject GiveBottlesPanel()
    {
        return bottlesPanel;
    }
    
    /// <summary>
    /// Leaves bottle unchanged when no prefab name matches the stored choice.
    /// </summary>
    public void AssignBottle() {
        for (int i = 0; i < bottlesResourcesNames.Length; i++)
        {
            if (bottlesResourcesNames[i] == PlayerPrefs.GetString("ChosenBottle"))
            {
                if (bottle != bottlesResources[i])
                {
                    bottle = bottlesResources[i];
                }
            }
        }
    }

    void BottleSpawner()
    {
        if (gameState)
        {
            Stars();
        }
        else
        {
            //SPAWN BOTTLE AFTER DEATH
            if (canMakeBottle)
            {
                // Cleared first so the respawn runs once per request.
                canMakeBottle = false;

                //DESTROY OLD ONE
                if (currentBottle)
                {
                    Destroy(currentBottle.gameObject, 0);
                }
                PlayerFinger.DeInitiate();

                //SPAWN NEW ONE
                try
                {
                    // If bottle is still null because no name matched, Instantiate throws and the
                    // catch loads the Water Bottle prefab from Resources instead.
                    currentBottle = Instantiate(bottle, new Vector3(0, 2.5f, 0), Quaternion.identity);
                }
                catch
                {
                    currentBottle = Instantiate(Resources.Load<GameObject>("Bottles/Water Bottle"), new Vector3(0, 2.5f, 0), Quaternion.identity);
                }
                currentBottleStatic = currentBottle;
                bc = currentBottle.GetComponent<BottleController>();

                // Three keys at 0.33, 0.66 and 1; with Fixed gradient mode and RandomColor mode
                // each confetti-style particle starts with one of the three bottle colors, picked
                // at random, not a blend.
                Gradient gr = new Gradient();
                GradientColorKey[] gck = new GradientColorKey[3];
                GradientAlphaKey[] gak = new GradientAlphaKey[0];
                gck[0].color = bc.pompomColor;
                gck[0].time = 0.33f;
                gck[1].color = bc.scoreColor;
                gck[1].time = 0.66f;
                gck[2].color = bc.rainColor;
                gck[2].time = 1f;
                gr.SetKeys(gck, gak);

                // Particle main modules are structs that write through to their systems, so
                // setting startColor on these locals recolors the particles.
                var main2 = confetti.main;
                var main22 = scorefetti.main;
                var main23 = rain.main;
                var main24 = hail.main;
                var main25 = wind.main;
                var main26 = unlockfetti.main;

                ParticleSystem.MinMaxGradient gr2 = new ParticleSystem.MinMaxGradient(gr);
                gr2.mode = ParticleSystemGradientMode.RandomColor;
                gr2.gradient.mode = GradientMode.Fixed;

                main22.startColor = gr2;
                main2.startColor = gr2;
                main26.startColor = gr2;

                // Rain, hail and wind take the single rain color.
                main23.startColor = bc.rainColor;
                main24.startColor = bc.rainColor;
                main25.startColor = bc.rainColor;

                challenge2.color = bc.rainColor;
                arrow.color = bc.pompomColor;
                pompom.color = bc.pompomColor;
                highlight.color = bc.pompomColor;
                allBottlesTextText.color = bc.pompomColor;

                // These static colors are read elsewhere, so they follow the current bottle from
                // this spawn on.
                CustomizeButton.pompomColor = bc.pompomColor;
                CustomizeButton.bgColor = bc.bgColor;
                BackgroundForFade.color = bc.bgColor;
                GiftController.bgColor = bc.bgColor;

                cam.backgroundColor = bc.bgColor;

                Dance2.cllr = bc.scoreColor;
                ScoreController.color = bc.scoreColor;
                newBest.color = bc.scoreColor;
                newBottle.color = bc.scoreColor;
                challenge.color = bc.scoreColor;

                // A score text still in its default color keeps it; only an already recolored
                // score takes the new bottle's color.
                if (scoreObjText.color != ScoreController.defaultColor)
                {
                    scoreObjText.color = bc.scoreColor;
                }
            }
        }
    }

    /// <summary>
    /// Each branch hides or shows the bottle every frame but switches the other UI objects only
    /// once per entry into that screen, guarded by run1, run2 and run3; nothing changes while a
    /// round runs.
    /// </summary>
    void CanvasController()
    {
        if (!gameState)
        {
            if (CustomizeButton.unlockState) // if in unlock state
            {
                run2 = true;
                run3 = true;

                if (currentBottle)
                {
                    currentBottle.gameObject.SetActive(false);
                }

                if (run1)
                {
                    run1 = false;
                    scoreObj.gameObject.SetActive(false);
                    bestObj.gameObject.SetActive(false);
                    giftObj.gameObject.SetActive(false);
                    fingerObj.gameObject.SetActive(false);
                    foregroudObj.gameObject.SetActive(true);
                    unlockerObj.gameObject.SetActive(true);
                    buyLine.gameObject.SetActive(true);

                    if (holdHere)
                    {
                        holdHere.gameObject.SetActive(false);
                    }

                    if (holdHere2)
                    {
                        holdHere2.gameObject.SetActive(false);
                    }

                    customizeCanvas.gameObject.SetActive(false);
                }

            }
            else if (CustomizeButton.customizeState) // if in customization state
            {
                run1 = true;
                run3 = true;

                if (currentBottle)
                {
                    currentBottle.gameObject.SetActive(false);
                }

                if (run2)
                {
                    run2 = false;
                    scoreObj.gameObject.SetActive(false);
                    bestObj.gameObject.SetActive(false);
                    giftObj.gameObject.SetActive(false);
                    fingerObj.gameObject.SetActive(false);
                    foregroudObj.gameObject.SetActive(false);
                    unlockerObj.gameObject.SetActive(false);
                    buyLine.gameObject.SetActive(false);

                    if (holdHere)
                    {
                        holdHere.gameObject.SetActive(false);
                    }

                    if (holdHere2)
                    {
                        holdHere2.gameObject.SetActive(false);
                    }

                    customizeCanvas.gameObject.SetActive(true);
                }
            }
            else //if out from characters
            {
                run1 = true;
                run2 = true;

                if (currentBottle)
                {
                    currentBottle.gameObject.SetActive(true);
                }

                if (run3)
                {
                    run3 = false;
                    scoreObj.gameObject.SetActive(true);
                    bestObj.gameObject.SetActive(true);
                    giftObj.gameObject.SetActive(true);
                    fingerObj.gameObject.SetActive(true);
                    foregroudObj.gameObject.SetActive(true);
                    unlockerObj.gameObject.SetActive(false);

                    // The first hold hint appears only while the stored best score is at most 1.2.
                    if (PlayerPrefs.GetFloat("Highscore") <= 1.2f && holdHere)
                    {
                        holdHere.gameObject.SetActive(true);
                    }

                    if (holdHere2)
                    {
                        holdHere2.gameObject.SetActive(true);
                    }

                    customizeCanvas.gameObject.SetActive(false);
                    buyLine.gameObject.SetActive(false);
                }
            }
        }
    }

    void Stars()
    {
        // The score clock and score drive the schedule; score / 90 is the Lerp factor, which
        // Mathf.Lerp clamps to 0..1.
        float t = ScoreController.elapsedTotalTime;
        float score = ScoreController.scoreInt;

        if (t >= nextStarTime)
        {
            // Example: at score 45 the factor is 0.5, giving bounds 3 and 7.5, so the next star
            // comes 3 to 7.5 seconds after this one; from score 90 on the bounds stay 2 and 5.
            minNextStar = Mathf.Lerp(minNextStarMin, minNextStarMax, score / 90f);
            maxNextStar = Mathf.Lerp(maxNextStarMin, maxNextStarMax, score / 90f);
            Instantiate(star);
            nextStarTime = t + Random.Range(minNextStar, maxNextStar);
        }
    }

    public static GameObject GiveCurrentBottle()
    {
        return currentBottleStatic;
    }

    public static Text GiveNewBottle()
    {
        return newBottleStat;
    }

    public static CircleCollider2D GiveFinger()
    {
        return fingerColl;
    }

    public static void GameOn()
    {
        gameState = true;
    }

    /// <summary>
    /// Each added balloon marks balloons as spawned, which shows the all-bottles text and arms the
    /// exit from unlock mode in Update once the count is back to zero.
    /// </summary>
    public static void PlusBalloon()
    {
        balloons++;
        balloonsSpawned = true;
    }

    public static void LessBalloon()
    {
        balloons--;
    }

    public static void MakeBottle()
    {
        canMakeBottle = true;
    }

    public static void CanGrow()
    {
        canGrow = true;
    }

    public static void LessPresent()
    {
        presentAmount--;
    }
    public static void PlusPresent()
    {
        presentAmount++;
    }

    public static void BGFFEnable()
    {
        bgff.SetActive(true);
    }
}
