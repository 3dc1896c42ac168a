// The host's part: the objects and prefabs that Unity would load from the game's scene, built in code before the
// first frame (no scene file). Art and sounds are blank placeholders with a name.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Index order is shared. Entry i names row i of bottleColors, the i-th prefab built in Build
    /// and the customize row at x = 3i. Names are also matched as literals in BottlePrefab,
    /// RowBottle and BottleUnlocker.
    /// </summary>
    static readonly string[] bottleNames = { "Water Bottle", "Mysterious Liquid", "Phone", "Dog" };

    // rain, score, pompom and background colours of each bottle
    static readonly Color32[][] bottleColors =
    {
        new[] { new Color32(60, 199, 255, 255), new Color32(0, 90, 160, 255), new Color32(255, 100, 100, 255), new Color32(173, 216, 230, 255) },
        new[] { new Color32(96, 103, 255, 255), new Color32(150, 100, 255, 255), new Color32(47, 255, 134, 255), new Color32(40, 20, 60, 255) },
        new[] { new Color32(120, 120, 120, 255), new Color32(200, 200, 200, 255), new Color32(0, 200, 255, 255), new Color32(30, 30, 30, 255) },
        new[] { new Color32(200, 150, 90, 255), new Color32(140, 80, 20, 255), new Color32(255, 140, 0, 255), new Color32(255, 230, 180, 255) },
    };

    /// <summary>
    /// Builds every object in one pass and wires references between them. Bottle prefabs exist
    /// before GameController receives them, and Customize exists before the gift needs its
    /// transform. ScoreController and GameController share the same score, best and confetti
    /// instances.
    /// </summary>
    public static void Build()
    {
        GameObject cam = Make("Main Camera", 0, 5, null, "MainCamera");
        // The camera sits at z -10 in front of the sprites, which Make puts at z 0. With
        // orthographicSize 10 its half-height is 10, so from y 5 it shows y -5 to 15.
        cam.transform.position = new Vector3(0, 5, -10);
        cam.AddComponent<Camera>().orthographicSize = 10;
        cam.AddComponent<BorderController>();

        Make("MainCanvas", 0, 0, null, "MainCanvas").AddComponent<GraphicRaycaster>();

        // One prefab per name, in bottleNames order. The same array goes to GameController and to
        // Unlocker.
        GameObject[] bottles = new GameObject[bottleNames.Length];
        for (int i = 0; i < bottles.Length; i++)
            bottles[i] = BottlePrefab(i);

        GameController gc = Make("GameController", 0, 0).AddComponent<GameController>();
        gc.bottlesResources = bottles;

        // The score label also carries an AudioSource and, further down, the ScoreController.
        Text score = Label("Score", 0, 10, "0");
        score.gameObject.AddComponent<AudioSource>();
        gc.scoreObj = score.gameObject;
        gc.scoreObjText = score;
        // Best and NewBest share y 8.5, just under the score at y 10.
        Text best = Label("Best", 0, 8.5f, "best"), newBest = Label("NewBest", 0, 8.5f, "new best!");
        gc.bestObj = best.gameObject;
        gc.newBest = newBest;

        GameObject stars = Make("Stars", 3.6f, 14);
        stars.AddComponent<StarButton>();
        // SetParent keeps the world position, so the counter stays on the Stars object at (3.6,
        // 14).
        Label("StarCounter", 3.6f, 14, "0", "StarCounter").transform.SetParent(stars.transform);

        // Customize starts as a bare object because the gift needs its transform. Its button parts
        // are added further down.
        GameObject customize = Make("Customize", -4.3f, 11.5f);
        // One object serves twice: GameController gets its renderer, and GiftController gets the
        // HighlightPosition added to it.
        GameObject highlight = Make("Highlight", 0, 0, null, "HighlightGift");
        highlight.AddComponent<SpriteRenderer>();
        gc.highlight = highlight.GetComponent<SpriteRenderer>();

        GameObject gift = Make("Gift", 4.3f, 11.5f);
        Make("GiftStars", 4.3f, 11.5f, gift.transform, "GiftStars");
        gift.AddComponent<Button>();
        gift.AddComponent<Image>().sprite = new Sprite("Gift");
        gift.AddComponent<AudioSource>().clip = new AudioClip("Gift");
        GiftController giftController = gift.AddComponent<GiftController>();
        // rightSide marks the gift's ButtonPosition at x 4.3. Customize at x -4.3 keeps the
        // default.
        gift.AddComponent<ButtonPosition>().rightSide = true;
        giftController.giftSprite = gift.GetComponent<Image>().sprite;
        giftController.starGift = Prefab("StarGift");
        giftController.starGift.AddComponent<StarGiftController>().star = new AudioClip("Star");
        giftController.customize = customize.transform;
        giftController.highlight = highlight.AddComponent<HighlightPosition>();
        giftController.giftTimer = Label("GiftTimer", 4.3f, 10.3f, "");
        giftController.giftTimer.gameObject.AddComponent<GiftTimerScript>();
        giftController.giftAmountText = Label("GiftAmount", 4.3f, 12.5f, "");
        gc.giftObj = gift;

        customize.AddComponent<Button>();
        customize.AddComponent<Image>().sprite = new Sprite("Customize");
        customize.AddComponent<AudioSource>().clip = new AudioClip("Click");
        CustomizeButton cb = customize.AddComponent<CustomizeButton>();
        customize.AddComponent<ButtonPosition>();
        // RedHighlight sits on the Customize button at the same point and starts disabled.
        cb.redHighlight = Make("RedHighlight", -4.3f, 11.5f, customize.transform).AddComponent<SpriteRenderer>();
        cb.redHighlight.enabled = false;
        cb.backSprite = new Sprite("Back");
        cb.unlockSpriteGold = new Sprite("Unlock Gold");
        gc.customizeButton = customize.GetComponent<Button>();
        gc.customizeButtonImg = customize.GetComponent<Image>();

        gc.newBottle = Label("NewBottle", 0, 7, " ");
        gc.challenge = Label("Challenge", 0, 12.5f, " ");
        gc.challenge2 = Label("Challenge2", 0, 12, " ");
        gc.allBottlesTextText = Label("AllBottlesText", 0, 9, "all bottles unlocked!");
        // Minus100 sits one unit under the star counter and starts disabled. Build hands it only
        // to Unlocker, which gives it to DongleBottom.
        Text minus100 = Label("Minus100", 3.6f, 13, "-100");
        minus100.enabled = false;
        Label("BottleUnlockedText", 0, 7.5f, " ", "BottleUnlockedText").gameObject.AddComponent<BottleUnlockedText>();

        // Starts at (80, 80), far outside the view of y -5 to 15. Its collider is solid, unlike
        // UnlockFinger's trigger.
        GameObject finger = Make("Finger", 80, 80, null, "Finger");
        finger.AddComponent<CircleCollider2D>().radius = 0.5f;
        finger.AddComponent<Rigidbody2D>().isKinematic = true;
        finger.AddComponent<PlayerFinger>();
        gc.fingerObj = finger;
        gc.foregroudObj = Make("Foreground", 0, 0);
        gc.foregroudObj.AddComponent<ForegroundTrigger>();

        gc.holdHere = Hint("HoldHere");
        gc.holdHere.AddComponent<Dance>();
        gc.holdHere2 = Hint("HoldHere2");
        gc.holdHere2.AddComponent<Dance2>();
        gc.arrow = Make("Arrow", 0, -1).AddComponent<SpriteRenderer>();
        gc.pompom = Make("Pompom", 0, -3).AddComponent<SpriteRenderer>();
        GameObject trailer = Make("TrailerFinger", 0, 0);
        trailer.AddComponent<SpriteRenderer>();
        trailer.AddComponent<TrailerFinger>();

        gc.confetti = Make("Confetti", 0, 8, null, "Confetti").AddComponent<ParticleSystem>();
        gc.scorefetti = Make("Scorefetti", 0, 10).AddComponent<ParticleSystem>();
        gc.unlockfetti = Make("Unlockfetti", 0, 1, null, "Unlockfetti").AddComponent<ParticleSystem>();
        Moneyshot moneyshot = gc.unlockfetti.gameObject.AddComponent<Moneyshot>();
        moneyshot.birthSound = new AudioClip("Pop");
        moneyshot.deathSound = new AudioClip("Fizz");
        ScoreController sc = score.gameObject.AddComponent<ScoreController>();
        sc.scorefetti = gc.scorefetti.gameObject.AddComponent<Scorefetti>();
        sc.confetti = gc.confetti;
        sc.bestText = best;
        sc.newBest = newBest;
        sc.scorefettiClip = new AudioClip("Scorefetti");
        sc.clockClip = new AudioClip("Clock");

        // AddComponent returns the new Rain, and GetComponent on it finds the ParticleSystem that
        // Weather added, so gc.rain is the particle system. Only Rain gets a tag.
        gc.rain = Weather("Rain", "Rain").AddComponent<Rain>().GetComponent<ParticleSystem>();
        gc.rain.GetComponent<Rain>().rain = new AudioClip("Drop");
        gc.rain.GetComponent<Rain>().rain2 = new AudioClip("Drop 2");
        gc.hail = Weather("Hail", "Untagged").AddComponent<Hail>().GetComponent<ParticleSystem>();
        gc.hail.GetComponent<Hail>().hail1 = new AudioClip("Hailstone");
        gc.hail.GetComponent<Hail>().hail2 = new AudioClip("Hailstone 2");
        gc.hail.GetComponent<Hail>().hail3 = new AudioClip("Hailstone 3");
        gc.wind = Weather("Wind", "Untagged").AddComponent<Wind>().GetComponent<ParticleSystem>();
        gc.wind.GetComponent<Wind>().windHit = new AudioClip("Gust");
        gc.wind.GetComponent<Wind>().windHit2 = new AudioClip("Gust 2");
        // Built without Weather, so it has no particle system and its clip does not loop.
        GameObject thunder = Make("Thunder", 0, 0);
        thunder.AddComponent<AudioSource>().clip = new AudioClip("Thunder");
        thunder.AddComponent<Thunder>();
        WeatherManager weather = Make("Weather", 0, 0).AddComponent<WeatherManager>();
        weather.rain = gc.rain;
        weather.hail = gc.hail;
        weather.wind = gc.wind;

        gc.bgf = Make("BackgroundForFade", 0, 5);
        gc.bgf.AddComponent<SpriteRenderer>();
        gc.bgf.AddComponent<BackgroundForFade>();
        gc.bgf.SetActive(false);

        gc.unlockerObj = Unlocker(minus100, bottles);
        gc.buyLine = Make("BuyLine", 0, 6);
        gc.buyLine.AddComponent<LineRenderer>();
        for (int i = 0; i < 3; i++)
            Make("BuyLine Dot", -3 + 3 * i, 6, gc.buyLine.transform).AddComponent<SpriteRenderer>();
        gc.buyLine.AddComponent<LineController>();

        gc.customizeCanvas = Make("CustomizeCanvas", 0, 5);
        gc.customizeCanvas.AddComponent<CusBackground>().gc = gc;
        // The panel gets a RectTransform before it joins the customize canvas, and its world
        // position (0, 5, 0) is set after parenting.
        GameObject panel = new GameObject("BottlesPanel") { tag = "BottlesPanel" };
        panel.AddComponent<RectTransform>();
        panel.transform.SetParent(gc.customizeCanvas.transform);
        panel.transform.position = new Vector3(0, 5, 0);
        for (int i = 0; i < bottleNames.Length; i++)
            RowBottle(bottleNames[i], 3 * i, panel.transform);
        panel.AddComponent<ScrollRectSnap>();
        panel.AddComponent<OnDisableScrollRect>();

        gc.star = Prefab("Star");
        gc.star.transform.localScale = Vector3.zero;
        gc.star.AddComponent<AudioSource>();
        StarController star = gc.star.AddComponent<StarController>();
        star.star = new AudioClip("Star");
        star.starGrow = new AudioClip("Star Grow");
    }

    /// <summary>
    /// The tag is set in the initializer. Setting position gives world coordinates, so a child
    /// given its parent's x and y lands on the parent, and z is always 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, float x, float y, string text, string tag = "Untagged")
    {
        Text label = Make(name, x, y, null, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A prefab with a sprite: made like a scene object, then taken out of the scene.
    static GameObject Prefab(string name, string resourcesPath = null)
    {
        GameObject go = Make(name, 0, 0);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        Host.MakePrefab(go, resourcesPath);
        return go;
    }

    static GameObject Hint(string name)
    {
        GameObject hint = Make(name, 0, 0.5f);
        Make(name + " Hand", 0, 0.5f, hint.transform).AddComponent<SpriteRenderer>();
        // GetChild(0) is the Hand just made, the only child so far, so the Finger is the hint's
        // grandchild.
        Make(name + " Finger", 0, 0.5f, hint.transform.GetChild(0)).AddComponent<SpriteRenderer>();
        return hint;
    }

    static GameObject Weather(string name, string tag)
    {
        // Weather starts at y 15, the top edge of the camera's view, with a looping clip named
        // after it.
        GameObject go = Make(name, 0, 15, null, tag);
        go.AddComponent<ParticleSystem>();
        AudioSource sound = go.AddComponent<AudioSource>();
        sound.clip = new AudioClip(name);
        sound.loop = true;
        return go;
    }

    /// <summary>
    /// Builds a weightless body with a 1 by 3 box centred on it and takes its colours from row
    /// index of bottleColors. Its named markers lie on the collider's edges: Bottom, Left and Right
    /// on the foot at y -1.5, Inner Left and Inner Right at x 0.25 either side, and Top at y 1.5.
    /// </summary>
    static GameObject BottlePrefab(int index)
    {
        string name = bottleNames[index];
        GameObject bottle = Make(name, 0, 0);
        Rigidbody2D rb = bottle.AddComponent<Rigidbody2D>();
        // gravityScale 0 stops the body from falling by itself, and inertia 1000 makes it slow to
        // turn.
        rb.gravityScale = 0;
        rb.inertia = 1000;
        bottle.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -1.5f), new Vector2(0.5f, -1.5f), new Vector2(0.5f, 1.5f), new Vector2(-0.5f, 1.5f) };
        bottle.AddComponent<AudioSource>();
        BottleController bc = bottle.AddComponent<BottleController>();
        bc.rainColor = bottleColors[index][0];
        bc.scoreColor = bottleColors[index][1];
        bc.pompomColor = bottleColors[index][2];
        bc.bgColor = bottleColors[index][3];
        bc.lift = new AudioClip("Lift");
        bc.lose = new AudioClip("Lose");
        bc.recover = new AudioClip("Recover");
        bc.confettiClip = new AudioClip("Confetti");

        Make(name + " Sprite", 0, 0, bottle.transform).AddComponent<SpriteRenderer>();
        Make(name + " Liquid", 0, -0.5f, bottle.transform).AddComponent<SpriteRenderer>().color = bottleColors[index][0];
        Make("Bottom", 0, -1.5f, bottle.transform);
        Make("Left", -0.5f, -1.5f, bottle.transform);
        Make("Right", 0.5f, -1.5f, bottle.transform);
        Make("Top", 0, 1.5f, bottle.transform);
        Make("Inner Left", -0.25f, -1.5f, bottle.transform);
        Make("Inner Right", 0.25f, -1.5f, bottle.transform);
        // Only three names get extras, and Dog gets none here.
        if (name == "Mysterious Liquid")
            bottle.AddComponent<MysteriousLiquid>();
        if (name == "Phone")
        {
            GameObject screen = Make("Phone Screen", 0, 0.3f, bottle.transform);
            screen.AddComponent<MeshRenderer>();
            screen.AddComponent<PhoneScreen>();
        }
        if (name == "Water Bottle")
        {
            GameObject sparkles = Make("Sparkles", 0, 0, bottle.transform);
            sparkles.AddComponent<ParticleSystem>();
            sparkles.AddComponent<BottleParticles>();
        }
        // Registered at Bottles/<name>. Prefab then makes a separate sprite-only object of the
        // same name at BottlesPresent/<name>, which is not returned.
        Host.MakePrefab(bottle, "Bottles/" + name);
        Prefab(name, "BottlesPresent/" + name);
        return bottle;
    }

    static GameObject Unlocker(Text minus100, GameObject[] bottles)
    {
        GameObject unlocker = Make("Unlocker", 0, 0);
        Make("Line 1", 0, 6, unlocker.transform, "Line 1");
        Make("SpawnPos", 0, 12, unlocker.transform, "SpawnPos");
        GameObject ground = Make("Ground", 0, -0.5f, unlocker.transform);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(12, 1);
        ground.AddComponent<TouchBlocker>();
        GameObject unlockFinger = Make("UnlockFinger", 80, 80, unlocker.transform, "UnlockFinger");
        CircleCollider2D fingerCollider = unlockFinger.AddComponent<CircleCollider2D>();
        fingerCollider.isTrigger = true;
        unlockFinger.AddComponent<UnlockFinger>();

        GameObject dongle = Make("Dongle", 0, 11, unlocker.transform);
        dongle.AddComponent<LineRenderer>();
        Make("Anchor", 0, 11, dongle.transform).AddComponent<SpriteRenderer>();
        for (int i = 1; i <= 2; i++)
        {
            // i = 1 and 2 give links at y 10 and 9, between the anchor and the handle.
            GameObject link = Make("Link", 0, 11 - i, dongle.transform);
            link.AddComponent<SpriteRenderer>();
            link.AddComponent<HingeJoint2D>();
        }
        GameObject handle = Make("DongleBottom", 0, 8, dongle.transform, "Bottom");
        handle.AddComponent<SpriteRenderer>();
        CircleCollider2D handleCollider = handle.AddComponent<CircleCollider2D>();
        handleCollider.isTrigger = true;
        handleCollider.radius = 0.7f;
        handle.AddComponent<DistanceJoint2D>();
        handle.AddComponent<HingeJoint2D>();
        handle.AddComponent<AudioSource>();
        dongle.AddComponent<LineController>();
        DongleBottom db = handle.AddComponent<DongleBottom>();
        db.minus100 = minus100;
        db.dongleClip = new AudioClip("Dongle");
        db.unlockDongleClip = new AudioClip("Unlock Dongle");

        db.present = Make("Present", 0, 0);
        db.present.AddComponent<Rigidbody2D>();
        // The offset raises the box half a unit, onto the Present Box sprite at y 0.5.
        db.present.AddComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
        db.present.AddComponent<AudioSource>();
        Make("Present Box", 0, 0.5f, db.present.transform).AddComponent<SpriteRenderer>();
        Make("Ribbon", 0, 1, db.present.transform).AddComponent<SpriteRenderer>();
        Host.MakePrefab(db.present);
        RandomPresent present = db.present.AddComponent<RandomPresent>();
        present.present = new Sprite("Present");
        present.presentFall = new AudioClip("Present Fall");
        present.presentUnlock = new AudioClip("Present Unlock");

        present.balloon = Make("Balloon", 0, 0);
        present.balloon.AddComponent<LineRenderer>();
        Make("Balloon Head", 0, 1, present.balloon.transform).AddComponent<SpriteRenderer>();
        Make("Balloon String", 0, 0, present.balloon.transform).AddComponent<SpriteRenderer>();
        Host.MakePrefab(present.balloon);
        present.balloon.AddComponent<LineController>();
        present.balloon.AddComponent<Balloon>();
        return unlocker;
    }

    /// <summary>
    /// Every name except Water Bottle gets a Lock, which matches BottleUnlocker locking only rows
    /// without a save key. The Bone sits one unit above the Dog row.
    /// </summary>
    static void RowBottle(string name, float x, Transform panel)
    {
        GameObject bottle = Make(name, x, 5, panel);
        bottle.AddComponent<Button>();
        bottle.AddComponent<Image>().sprite = new Sprite(name);
        bottle.AddComponent<BottleUnlocker>();
        if (name != "Water Bottle")
        {
            GameObject padlock = Make("Lock", x, 5, bottle.transform);
            padlock.AddComponent<Image>();
            padlock.AddComponent<ConfirmButtonScript>();
        }
        if (name == "Mysterious Liquid")
            bottle.AddComponent<MysteriousLiquidCustomize>();
        if (name == "Dog")
            Make("Bone", x, 6, bottle.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<DoggyBone>();
    }
}
