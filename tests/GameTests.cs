/*
 * Plays the game without rendering. Each test resets the engine, builds a level with SceneBuilder,
 * runs commands through Commands.Read, and checks the printed log, PlayerPrefs and object state.
 * The tests share static engine state, so the constructor clears it and the ads singleton before
 * every test. Log joins printed lines with "|" and drops the random meows, so the expected
 * sequences stay fixed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game played through the example's scene and commands.
public class GameTests
{
    public GameTests()
    {
        Engine.Reset();
        // Engine.Reset leaves AdsManager.Instance alone, so it is cleared here.
        AdsManager.Instance = null;
    }

    static void Play(string commands, int level = 1)
    {
        SceneBuilder.Build(level);
        // One step runs every Awake and Start before the first command, as Program does.
        Engine.Step();
        Then(commands);
    }

    static void Then(string commands) => Commands.Read(new StringReader(commands));

    // What was printed, but the cat's random meows
    static string Log => string.Join("|", Engine.log.Where(l => l != "play Meow"));

    /// <summary>
    /// Chain holders come first, then suspensions, by object name; a cut removes the rope from
    /// both.
    /// </summary>
    static string Ropes => string.Join(" ", MainController.instance.chainHolders.Concat(MainController.instance.suspensions).Select(t => t.gameObject.name));

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void LevelStartShowsTheStoredLevelAndClearsTheScene()
    {
        // Gravity is set upward so the test can see level start put it back to -9.81.
        Physics2D.gravity = new(0, 9.81f);
        SceneBuilder.Build(45);
        // A second tagged camera and background exist at the first step; the log must then show
        // the built Main Camera and Background destroyed.
        new GameObject("Camera2") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("Background2") { tag = "Background" };
        Engine.Step();
        Assert.Matches(@"^show Level45\|destroy Main Camera\|destroy Background\|play Main[12] \(loop\)$", Log);
        Assert.Equal((-9.81f, "Rope1 Rope2 Pin1 Pin2"), (Physics2D.gravity.y, Ropes));
    }

    [Fact]
    public void CuttingARopeLetsTheCandyGo()
    {
        // The mouse line moves the cutter to (3, 4) in one frame, because ScreenToWorldPoint
        // returns the point unchanged; the touch then cuts rope 1.
        Play("mouse 3 4\ntouch RopeCutter Link1");
        Assert.Equal(new Vector3(3, 4, 0), GameObject.Find("RopeCutter").transform.position);
        Assert.Equal("Rope2 Pin2", Ropes);
        Assert.Equal("Pin2", Find<DistanceJoint2D>("Candy").connectedBody.gameObject.name);
    }

    [Fact]
    public void CircleHangsTheCandyOnANewRopeOnce()
    {
        // The second touch is ignored since the circle is used; cutting rope 1 leaves rope 2 and
        // the circle's new rope.
        Play("touch Circle Candy\ntouch Circle Candy\ntouch RopeCutter Link1");
        Assert.Equal("Rope2 CircleRope Pin2 Circle", Ropes);
        Then("touch Mouth Candy2");
        Assert.EndsWith("destroy Rope1|destroy Rope2|destroy CircleRope", Log);
    }

    [Fact]
    public void IdleCatMeowsAboutHalfTheTime()
    {
        Play("wait 400");
        int meows = Engine.log.Count(l => l == "play Meow");
        // wait 400 is 20000 frames; the meow count must fall between 25 and 75, and no more meows
        // may follow once the cat has the candy.
        Assert.InRange(meows, 25, 75);
        Then("touch Cat Candy\nwait 40");
        Assert.Equal(meows, Engine.log.Count(l => l == "play Meow"));
    }

    [Fact]
    public void CatHoldsItsMouthOpenThenTurnsSadOnce()
    {
        Play("touch Cat Candy\nwait 0.3");
        var animator = Find<Animator>("Cat");
        // After 0.3 s near the candy, the animator is paused at speed 0; leaving twice restores it
        // and plays Sad only once.
        Assert.Equal(0, animator.speed);
        Then("leave Cat Candy\nleave Cat Candy");
        Assert.Equal(1, animator.speed);
        Assert.EndsWith("(loop)|trigger Cat eat|play Miei|trigger Cat miss|play Sad", Log);
    }

    [Fact]
    public void CandyIsEatenAndTheLevelCompletes()
    {
        Play("key Escape\ntouch Cat Candy");
        var candy = Find<Candy>("Candy");
        // A falling velocity is set so the test can see eating reset it to zero.
        candy.rb.velocity = new(0, -3);
        Then("touch Mouth Candy2\nwait 0.12");
        Assert.Equal((MainController.Status.Complete, Vector2.zero), (MainController.instance.status, candy.rb.velocity));
        Assert.Equal((new Vector3(0, -4, 0), new Vector3(0, -4, 0)), (candy.transform.position, candy.bubble.transform.position));
        Assert.EndsWith("play Miei|destroy Rope1|destroy Rope2|destroy Bubble|destroy Candy|play Eating", Log);
        Then("wait 1.88");
        Assert.Contains("play Eating|text Title: Level 1|hide PauseDialog|show CompleteDialog", Log);
        Assert.Equal(1, Find<Animator>("Cat").speed);
    }

    [Theory]
    [InlineData(1, 0, 46, 3)]
    [InlineData(50, 1, 50, 2)]
    public void LevelCompleteStoresProgressAndShowsTheStars(int unlocked, int oldStars, int unlock, int total)
    {
        LevelController.SetUnlockLevel(unlocked);
        LevelController.SetNumStar(45, oldStars);
        Play("touch Candy Star1\ntouch Candy Star2\ntouch Candy Star3\ntouch Mouth Candy2\nwait 2", 45);
        Assert.Equal((unlock, 3, total), (LevelController.GetUnlockLevel(), LevelController.GetNumStar(45, 0), LevelController.GetTotalStar()));
        Assert.Matches(@"Title: Level 45\|show CompleteDialog\|play Win\|stop Main.$", Log);
        // The stars show one by one, after 1.1 s, then 0.3 s more, then 0.6 s more.
        foreach (var (wait, star) in new[] { (1.1, 1), (0.3, 2), (0.6, 3) })
        {
            Then("wait " + wait);
            Assert.EndsWith($"DialogStar{star} show|play Star{star}", Log);
        }
    }

    [Theory]
    [InlineData("", 1, 1)]
    [InlineData("key Escape", 0, 1)]
    [InlineData("touch Mouth Candy2", 0, 0)]
    public void LostCandyEndsTheGameOnceButNotAfterCompletionNorReloadsUnderADialog(string before, int reloads, int sad)
    {
        // The rows are nothing first, the pause dialog open, and the candy already eaten. The two
        // invisibility messages must count as one loss.
        Play(before + "\nsend Candy OnBecameInvisible\nsend Candy OnBecameInvisible\nwait 0.58");
        Assert.DoesNotContain("load", Log);
        Then("wait 1");
        Assert.Equal(reloads, Engine.log.Count(l => l == "load scene 0"));
        Assert.Equal(sad, Engine.log.Count(l => l == "play Sad"));
    }

    [Theory]
    [InlineData("touch Candy Star1\ntouch Candy Candy2", "destroy Star1")]
    [InlineData("touch Mouth Candy2\nwait 2.1\nsend CompleteDialog OnReplay\nkey Escape", "hide CompleteDialog|load scene 0|show PauseDialog")]
    [InlineData("touch Mouth Candy2\nwait 2.1\nsend CompleteDialog OnNext", "hide CompleteDialog|load scene 2")]
    [InlineData("key Escape\nkey Escape\nsend PauseDialog Close\nkey Escape", "(loop)|show PauseDialog|hide PauseDialog|show PauseDialog")]
    [InlineData("send MainController OnButtonClick 1\nsend MainController OnButtonClick 0", "(loop)|load scene 0")]
    [InlineData("wait 0.02\nsend AdsManager ShowInterstitial\nsend AdsManager ShowInterstitial\nsend AdsManager ShowInterstitial", "(loop)")]
    public void StarsDialogsButtonsAndAdsPrintWhatThePlayerSees(string commands, string printed)
    {
        Play(commands);
        Assert.EndsWith(printed, Log);
    }

    [Fact]
    public void EveryThirdInterstitialShowsAndTheNextFollowsTheConsent()
    {
        PlayerPrefs.SetInt("NoPersonalized", 1);
        PlayerPrefs.SetInt("NotEU", 1);
        Play("");
        var ads = AdsManager.Instance;
        // NoPersonalized is cleared after the first call, so only the first ad shown carries
        // npa=1. From the third call on, a frame passes between calls, and a loaded ad becomes
        // ready one frame after loading.
        for (int i = 0; i < 7; i++)
        {
            ads.ShowInterstitial();
            PlayerPrefs.SetInt("NoPersonalized", 0);
            if (i > 1)
            {
                Engine.Step();
            }
        }
        Assert.EndsWith("(loop)|ad shown npa=1|Personalized Not EU |Interstitial Loaded and Showed|ad shown|Personalized Not EU |Interstitial Loaded and Showed", Log);
        // A second AdsManager must not replace the first as Instance.
        new GameObject("AdsManager2").AddComponent<AdsManager>();
        Engine.Step();
        Assert.Same(ads, AdsManager.Instance);
    }
}
