/*
 * Drives the example through scripted touches, waits and clicks, then checks the shown screens and
 * the save files. Each test starts from a fresh save folder, seeded with data lines such as
 * Highscore=5 or Stars=100 and sometimes PlayerPrefs lines. Several tests play a second start on
 * the same folder to see what was kept. The helpers below read fields out of a show's bottle line
 * and join command groups into one play with a single show.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Each job of ../shared/jobs.md played through the example, then the rules that the jobs rest on.
public class GameTests
{
    static readonly string[] pull = { "touch 0 8", "wait 0.1", "touch 0 5" };
    /// <summary>
    /// PlayerPrefs lines in the save file's tab-separated form, with the key and then the value.
    /// Callers append a bottle name, as in chosen + "Phone", so that the start begins with that
    /// bottle chosen.
    /// </summary>
    const string chosen = "i\tInitial\t1\ns\tChosenBottle\t";

    static float Tilt(string[] show)
    {
        // Takes the number after "tilt " in the bottle line, so "tilt -3.2" gives -3.2. The
        // invariant culture keeps "." as the decimal sign on any machine.
        return float.Parse(Regex.Match(show.Read("bottle"), @"tilt (\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the colour after "liquid " in the bottle line, such as "#6067FF", or an empty string
    /// when the line has none.
    /// </summary>
    static string Liquid(string[] show) { return Regex.Match(show.Read("bottle"), "liquid (#\\w+)").Groups[1].Value; }

    /// <summary>
    /// Flattens the command groups in order. Single throws unless the play gives exactly one show.
    /// </summary>
    static string[] Play(string save, params string[][] commands) { return Game.Play(save, commands.SelectMany(c => c).ToArray()).Single(); }

    // The next start finds the gift last given long ago.
    static void GiftDue(string save)
    {
        string prefs = Path.Combine(save, "PlayerPrefs.txt");
        // Rewrites the PlayerPrefs file without any TimeGifted line, so it only works between
        // starts.
        File.WriteAllLines(prefs, File.ReadAllLines(prefs).Where(line => !line.Contains("TimeGifted")));
    }

    // A tap on the gift at a start where it was last given long ago.
    static string[] Gift(string save)
    {
        GiftDue(save);
        // Each call is a start of its own on the same save.
        return Game.Play(save, "click Gift", "wait 0.1", "show").Single();
    }

    [Fact]
    public void FirstStartShowsTheWaterBottleBestZeroAndTheHint()
    {
        string[] show = Game.Play(Game.NewSave(), "show").Single();
        Assert.Equal("game", show.Read("screen"));
        Assert.StartsWith("Water Bottle at (0.00, 2.50)", show.Read("bottle"));
        Assert.Equal("0", show.Read("text Score"));
        Assert.Equal("best", show.Read("text Best"));
        Assert.Equal("0", show.Read("text StarCounter"));
        // Allows either 00:59 or 01:00, so a second passing before the show does not fail the
        // test.
        Assert.Matches("^0(0:59|1:00)$", show.Read("text GiftTimer"));
        Assert.Contains("HoldHere Hand", show.Read("renderers"));
        Assert.Equal("", show.Read("buttons"));
    }

    [Fact]
    public void ARoundCountsSecondsAndANewBestIsShownAndKept()
    {
        string save = Game.NewSave();
        // The finger holds the foot for 2.5 seconds, and the score already reads 3. A quarter
        // second after the lift the bottle is not yet at scale 1.15, and a second later it is. The
        // last line checks on a new start that the 3 was saved.
        string[][] shows = Game.Play(save, "touch 0 1", "wait 2.5", "show", "lift", "wait 0.25", "show", "wait 1", "show");
        Assert.Equal("game playing", shows[0].Read("screen"));
        Assert.Equal("3", shows[0].Read("text Score"));
        Assert.Equal("game", shows[1].Read("screen"));
        Assert.DoesNotContain("scale 1.15", shows[1].Read("bottle"));
        Assert.Equal("new best!", shows[2].Read("text NewBest"));
        Assert.Contains("Confetti", shows[2].Read("particles"));
        Assert.Contains("scale 1.15", shows[2].Read("bottle"));
        Assert.Equal("Customize (Customize), Gift (Gift)", shows[2].Read("buttons"));
        Assert.Equal("3", Game.Play(save, "show").Single().Read("text Score"));
    }

    [Fact]
    public void ARoundShorterThanTheBestShowsTheBest()
    {
        string save = Game.NewSave("Highscore=5");
        // A 1.5 second round is shorter than the saved best of 5. The score label then shows 5,
        // NewBest is absent, and data.txt keeps Highscore=5.
        string[] show = Game.Play(save, "touch 0 1", "wait 1.5", "lift", "wait 1", "show").Single();
        Assert.Equal("5", show.Read("text Score"));
        Assert.Equal("best", show.Read("text Best"));
        Assert.Null(show.Read("text NewBest"));
        Assert.DoesNotContain("Confetti", show.Read("particles"));
        Assert.Contains("Highscore=5", File.ReadAllText(Path.Combine(save, "data.txt")));
    }

    [Fact]
    public void TheBottleSlipsWhenStillAndTheFingerTurnsItOrLosesIt()
    {
        // Shows 0 and 1 are taken 1 and 4 seconds into a still hold. Show 2 is with the finger at
        // x 0.95 and show 3 at x -0.95, both inside the 1-unit width of the bottle's collider.
        // Show 4 is at x 3, well past that width.
        string[][] shows = Game.Play(Game.NewSave("Highscore=5"), "touch 0 1", "wait 1", "show", "wait 3", "show",
            "touch 0.95 1", "wait 2", "show", "touch -0.95 1", "wait 2", "show", "touch 3 1", "wait 1", "show");
        // Only the first four shows are compared by tilt. The fifth is checked for the game screen
        // only.
        float[] tilt = shows.Take(4).Select(Tilt).ToArray();
        Assert.True(tilt[1] < tilt[0] && tilt[0] < 0, "a still bottle slips more the longer it stands");
        Assert.True(tilt[2] > 0, "a finger right of the foot turns it left");
        Assert.True(tilt[3] < tilt[2], "a finger left of the foot turns it right");
        Assert.Equal("game", shows[4].Read("screen"));
    }

    [Fact]
    public void StarsComeDuringARoundAndAreKept()
    {
        string save = Game.NewSave();
        // No star is drawn by 1.9 seconds, and the counter is at least 1 by 6.9 seconds. The lift
        // and the 2-second wait come before the run ends, so the next start can show the kept
        // count.
        string[][] shows = Game.Play(save, "touch 0 1", "wait 1.9", "show", "wait 5", "show", "lift", "wait 2");
        Assert.DoesNotContain("Star(Clone)", shows[0].Read("renderers"));
        Assert.True(int.Parse(shows[1].Read("text StarCounter")) >= 1);
        Assert.True(int.Parse(Game.Play(save, "show").Single().Read("text StarCounter")) >= 1);
    }

    [Fact]
    public void TheGiftGivesStarsWhenDueAndTheNextComesLater()
    {
        string save = Game.NewSave("Highscore=5");
        Game.Play(save);
        // Each gift is a new start after GiftDue. Amounts go 100, then 71, so 171 is 100 + 71,
        // then somewhere in 68 to 79. Timers read just under 3, 15 and 30 minutes, and the fourth
        // is 34 to 48 minutes.
        string[] first = Gift(save), second = Gift(save), third = Gift(save), fourth = Gift(save);
        Assert.Equal("+100", first.Read("text GiftAmount"));
        Assert.Equal("100", first.Read("text StarCounter"));
        Assert.StartsWith("02:5", first.Read("text GiftTimer"));
        Assert.Equal("+71", second.Read("text GiftAmount"));
        Assert.Equal("171", second.Read("text StarCounter"));
        Assert.StartsWith("14:5", second.Read("text GiftTimer"));
        Assert.InRange(int.Parse(third.Read("text GiftAmount")), 68, 79);
        Assert.StartsWith("29:5", third.Read("text GiftTimer"));
        Assert.InRange(int.Parse(fourth.Read("text GiftTimer").Substring(0, 2)), 34, 48);
    }

    [Fact]
    public void AGiftTappedBeforeItIsDueGivesNothing()
    {
        // A fresh save's gift is not due, as the first-start timer of about one minute shows. The
        // click leaves 0 stars and no amount label, and the timer still reads under a minute.
        string[] show = Game.Play(Game.NewSave("Highscore=5"), "click Gift", "wait 0.1", "show").Single();
        Assert.Equal("0", show.Read("text StarCounter"));
        Assert.Null(show.Read("text GiftAmount"));
        Assert.StartsWith("00:5", show.Read("text GiftTimer"));
    }

    [Fact]
    public void HundredStarsBuyAPresentThatUnlocksABottle()
    {
        string save = Game.NewSave("Stars=100\nHighscore=5");
        // shows[0] is the game screen with 100 stars. shows[1] follows the Customize click, and
        // shows[2] follows the pull. shows[3] follows a touch at (-0.5, 0.5) and four seconds.
        // shows[4] follows a touch at (0, 3).
        string[][] shows = Game.Play(save, new[] { "wait 0.1", "show", "click Customize", "show" }.Concat(pull).Concat(new[] { "wait 0.1", "show", "lift", "wait 2",
            "touch -0.5 0.5", "lift", "wait 4", "show", "touch 0 3", "lift", "wait 1", "show" }).ToArray());
        Assert.Contains("Customize (Unlock Gold)", shows[0].Read("buttons"));
        Assert.Equal("unlock", shows[1].Read("screen"));
        Assert.Equal("-100", shows[2].Read("text Minus100"));
        Assert.Equal("0", shows[2].Read("text StarCounter"));
        // NewBottle reads "<name> unlocked!", and the name has to be one of the three bottles that
        // start locked.
        string bottle = shows[3].Read("text NewBottle").Replace(" unlocked!", "");
        Assert.Contains(bottle, new[] { "Mysterious Liquid", "Phone", "Dog" });
        Assert.Equal("game", shows[4].Read("screen"));
        Assert.StartsWith(bottle + " at", shows[4].Read("bottle"));
        // The highlighted line is the name, a colour and "locked" when the bottle is locked. So
        // the new start shows the won bottle highlighted and not locked.
        string highlighted = Game.Play(save, "click Customize", "wait 0.1", "show").Single().Read("highlighted");
        Assert.StartsWith(bottle + " #", highlighted);
        Assert.DoesNotContain("locked", highlighted);
    }

    [Fact]
    public void APullWithFewerThanHundredStarsDoesNothing()
    {
        // The save starts with 150 stars. After one pull and 2.5 seconds, the counter reads 50,
        // Minus100 is not shown and exactly one Present Box is drawn.
        string[] show = Play(Game.NewSave("Stars=150\nHighscore=5"), new[] { "click Customize" }, pull, new[] { "wait 2.5", "show" });
        Assert.Equal("50", show.Read("text StarCounter"));
        Assert.Null(show.Read("text Minus100"));
        Assert.Single(Regex.Matches(show.Read("renderers"), "Present Box"));
    }

    [Fact]
    public void APresentWithNoLockedBottleLeftBringsBalloons()
    {
        // Dog is the one bottle this save leaves locked. After the pull the message and a balloon
        // show with 0 stars, and eight seconds later the game screen starts with Dog.
        string[][] shows = Game.Play(Game.NewSave("Stars=200\nHighscore=5\nMysterious Liquid=1\nPhone=1"),
            new[] { "click Customize" }.Concat(pull).Concat(new[] { "wait 1.2", "lift", "wait 0.5", "show", "wait 8", "show" }).ToArray());
        Assert.Equal("all bottles unlocked!", shows[0].Read("text AllBottlesText"));
        Assert.Contains("Balloon Head", shows[0].Read("renderers"));
        Assert.Equal("0", shows[0].Read("text StarCounter"));
        Assert.Equal("game", shows[1].Read("screen"));
        Assert.Null(shows[1].Read("text AllBottlesText"));
        Assert.StartsWith("Dog at", shows[1].Read("bottle"));
    }

    [Fact]
    public void TheCustomizeRowSwipesHighlightsAndChoosesABottle()
    {
        string save = Game.NewSave("Highscore=5\nPhone=1");
        // Rows lie 3 units apart, so a swipe from x 0 to -3.2 moves the highlight one row, to
        // Mysterious Liquid. The water bottle's background (173, 216, 230) reads #ADD8E6 and the
        // Phone's (30, 30, 30) reads #1E1E1E. The locked row shows #808080 instead of its own
        // colour.
        string[][] shows = Game.Play(save, "click Customize", "show", "touch 0 5", "touch -1.5 5", "touch -3.2 5", "lift", "wait 1", "show",
            "touch 0 5", "touch -3 5", "lift", "wait 1", "show", "click Phone", "wait 0.5", "show");
        Assert.Equal("customize", shows[0].Read("screen"));
        Assert.Equal("Water Bottle #FFFFFF", shows[0].Read("highlighted"));
        Assert.Equal("#ADD8E6", shows[0].Read("background"));
        Assert.Equal("Mysterious Liquid #FFFFFF locked", shows[1].Read("highlighted"));
        Assert.Equal("#808080", shows[1].Read("background"));
        Assert.Equal("Phone #FFFFFF", shows[2].Read("highlighted"));
        Assert.Equal("#1E1E1E", shows[2].Read("background"));
        Assert.Equal("game", shows[3].Read("screen"));
        Assert.StartsWith("Phone at", shows[3].Read("bottle"));
        Assert.StartsWith("Phone at", Game.Play(save, "show").Single().Read("bottle"));
    }

    [Fact]
    public void ATapOnALockedBottleDoesNothing()
    {
        string save = Game.NewSave("Highscore=5");
        // Dog is locked in this save, so the click leaves the customize screen up. The next start
        // still begins with the Water Bottle.
        Assert.Equal("customize", Game.Play(save, "click Customize", "click Dog", "wait 0.5", "show").Single().Read("screen"));
        Assert.StartsWith("Water Bottle at", Game.Play(save, "show").Single().Read("bottle"));
    }

    [Fact]
    public void WeatherComesFromScoreTenAndStopsWithTheRound()
    {
        // Highscore=30 leaves room for a long round. The score is 9 at 8.3 seconds, with Thunder
        // sounding. By 10.1 seconds one weather plays both particles and sound, and by 14.4
        // seconds only its sound remains. Half a second after the lift neither is left.
        string[][] shows = Game.Play(Game.NewSave("Highscore=30"), "touch 0 1", "wait 8.3", "show", "wait 1.8", "show", "wait 4.3", "show", "lift", "wait 0.5", "show");
        string[] weathers = { "Rain", "Hail", "Wind" };
        Assert.Equal("9", shows[0].Read("text Score"));
        Assert.Contains("Thunder", shows[0].Read("sounds"));
        // Single throws unless exactly one of the three weathers is playing.
        string weather = shows[1].Read("particles").Split(", ").Single(weathers.Contains);
        Assert.Contains(weather, shows[1].Read("sounds"));
        Assert.DoesNotContain(weather, shows[2].Read("particles"));
        Assert.Contains(weather, shows[2].Read("sounds"));
        Assert.DoesNotContain(shows[3].Read("particles").Split(", "), weathers.Contains);
        Assert.DoesNotContain(shows[3].Read("sounds").Split(", "), weathers.Contains);
    }

    [Fact]
    public void BestStarsAndGiftTimeAreKeptAcrossStarts()
    {
        string save = Game.NewSave();
        // After a 2.5 second round the next start's gift timer is under a minute. One due gift
        // later, the score 3, 100 stars and a timer under 3 minutes all show on a later start.
        Game.Play(save, "touch 0 1", "wait 2.5", "lift", "wait 1");
        Assert.StartsWith("00:5", Game.Play(save, "show").Single().Read("text GiftTimer"));
        Gift(save);
        string[] show = Game.Play(save, "show").Single();
        Assert.Equal("3", show.Read("text Score"));
        Assert.Equal("100", show.Read("text StarCounter"));
        Assert.StartsWith("02:5", show.Read("text GiftTimer"));
    }

    [Fact]
    public void TheBottlesOwnTouchesPlayDuringARound()
    {
        string[][] water = Game.Play(Game.NewSave("Highscore=5"), "show", "touch 0 1", "wait 1", "show");
        Assert.DoesNotContain("Sparkles", water[0].Read("particles"));
        Assert.Contains("Sparkles", water[1].Read("particles"));

        // The Phone save sets ChosenBottle through the prefs, and its screen is drawn only once
        // the bottle is touched.
        string[][] phone = Game.Play(Game.NewSave("Highscore=5\nPhone=1", chosen + "Phone"), "wait 0.1", "show", "touch 0 1", "wait 1", "show");
        Assert.DoesNotContain("Phone Screen", phone[0].Read("renderers"));
        Assert.Contains("Phone Screen", phone[1].Read("renderers"));

        // Eight shows are taken two seconds apart during one hold, then one after the round and
        // one in customize. At least one show has to differ from #6067FF, which is (96, 103, 255),
        // the Mysterious Liquid's first colour in Scene. The customize highlight has to carry the
        // colour of the ninth show.
        string[][] liquid = Game.Play(Game.NewSave("Highscore=5\nMysterious Liquid=1", chosen + "Mysterious Liquid"),
            new[] { "touch 0 1" }.Concat(Enumerable.Repeat(new[] { "wait 2", "show" }, 8).SelectMany(c => c))
            .Concat(new[] { "lift", "wait 1", "show", "click Customize", "wait 0.1", "show" }).ToArray());
        Assert.Contains(liquid.Take(8), show => Liquid(show) != "#6067FF");
        Assert.Equal("Mysterious Liquid " + Liquid(liquid[8]), liquid[9].Read("highlighted"));
    }

    [Fact]
    public void HintsShowUntilTheyAreLearned()
    {
        string save = Game.NewSave();
        string[][] first = Game.Play(save, "show", "touch 0 1", "wait 2.5", "lift", "wait 1", "show");
        Assert.Contains("HoldHere Hand", first[0].Read("renderers"));
        Assert.DoesNotContain("HoldHere", first[1].Read("renderers"));

        // The second start has the gift due and FirstUnlock set, and it shows the gift highlight
        // and HoldHere2 until a round is played.
        GiftDue(save);
        File.AppendAllText(Path.Combine(save, "PlayerPrefs.txt"), "i\tFirstUnlock\t1\n");
        string[][] second = Game.Play(save, "wait 1", "show", "touch 0 1", "wait 1", "lift", "wait 1", "show");
        Assert.Contains("Highlight (4.33, 11.50)", second[0].Read("renderers"));
        Assert.Contains("HoldHere2 Hand", second[0].Read("renderers"));
        Assert.DoesNotContain("HoldHere2", second[1].Read("renderers"));
    }
}
