/*
 * These tests play the game end to end: each constructor routes Console output into a buffer,
 * resets the ad results, and starts the host at 1920 by 1080 on the Home scene. Every test then
 * acts only through Host.Do commands. It checks scene objects, GlobalScript's statics, and counts
 * of printed lines such as "Sound: …", "Ad: …", "Open: …" and "Scene: …". Dispose fails the test
 * when any script exception was printed along the way.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the host does and plays it through the host's commands.
public class JobTests : IDisposable
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Redirected before Start, so the first scene load is already in the buffer.
        Console.SetOut(output);
        // Reset for each test because some tests change these two values.
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Host.Start(1920, 1080);
    }

    // No script may have thrown along the way.
    public void Dispose()
    {
        Assert.DoesNotContain("Exception:", output.ToString());
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Do(command);
    }

    /// <summary>
    /// Finds active objects only; a missing object throws here.
    /// </summary>
    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// The x scale alone stands for the whole scale, which Make and the tweens keep uniform.
    /// </summary>
    static float Scale(string name) { return GameObject.Find(name).transform.localScale.x; }

    /// <summary>
    /// The first of the player's two hands.
    /// </summary>
    static HingeJoint2D Hand(string player) { return Get<PlayerMovement2D>(player).children[0].GetComponent<HingeJoint2D>(); }

    /// <summary>
    /// Only whole lines count, compared after trimming, so a line that merely contains the text is
    /// not counted.
    /// </summary>
    int Count(string line) { return output.ToString().Split('\n').Count(l => l.Trim() == line); }

    // A point: the first entry only shows the zone's sprite, the second scores; then the point sign.
    static void Score(string zone, int times)
    {
        // "wait 3" is 150 frames at timeScale 1, which carries the point sign and the reset
        // through before the next point.
        for (int point = 0; point < times; point++)
            Do("enter " + zone + " Ball", "enter " + zone + " Ball", "wait 3");
    }

    [Fact]
    public void MenuStartResetsTheGameKeepsOneUISoundAndPopsUpTheMenu()
    {
        // Moving the ball off the left side keeps the computer's pair still during this test.
        Do("click Home on1P", "exit LeftSide Ball");
        Score("Right", 1);
        // Leaves for Home in the middle of a point, 12 frames after the click.
        Do("enter Right Ball", "enter Right Ball", "click Listener Home", "wait 0.24");
        Assert.Equal((1f, 0, 0, true, false, false), (Time.timeScale, GlobalScript.rScore, GlobalScript.bScore, GlobalScript.isBallOnLeftSide, GlobalScript.lockPoint, GlobalScript.isFirstTime));
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, GlobalScript.shareLink);
        Assert.NotEmpty(GlobalScript.likeLink);
        // Renaming the found UISound makes Find return null, which shows that no second active
        // UISound was left behind.
        GameObject sound = GameObject.Find("UISound");
        sound.name = "Kept";
        Assert.Null(GameObject.Find("UISound"));
        sound.name = "UISound";
        // After 12 frames the menu is still growing; 15 more frames bring it to 0.7.
        Assert.InRange(Scale("SelectUI"), 0.2f, 0.5f);
        Do("wait 0.3");
        Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), GameObject.Find("SelectUI").transform.localScale);
    }

    [Fact]
    public void ModeChoiceClicksAndLoadsTheScene()
    {
        Do("click Home on1P");
        Assert.Equal("One Player", SceneManager.GetActiveScene().name);
        Do("click Listener Home", "click Home on2P");
        Assert.Equal("Two Player", SceneManager.GetActiveScene().name);
        Do("click Listener Home", "click Home BackToHome");
        Assert.Equal("GameModeSelection", SceneManager.GetActiveScene().name);
        // Four UI sounds are expected over the five clicks.
        Assert.Equal(4, Count("Sound: UISound"));
    }

    [Fact]
    public void RateAndLikeOpenTheirPages()
    {
        Do("click Home onRate", "click Home onLike");
        Assert.Equal(1, Count("Open: https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier));
        Assert.Equal(1, Count("Open: " + GlobalScript.likeLink));
        Assert.Equal(2, Count("Sound: UISound"));
    }

    [Fact]
    public void TeamControlsSwingJumpTowardTheBallAndFreezeHands()
    {
        // "hit Ground LR Player" lands LR before the left pair is set moving.
        Do("click Home on2P", "hit Ground LR Player", "click Listener leftPlayersMovement");
        Vector3 ball = GameObject.Find("Ball").transform.position;
        foreach (string name in new[] { "LL Player", "LR Player" })
        {
            PlayerMovement2D player = Get<PlayerMovement2D>(name);
            Assert.Equal((true, 400f, 60f), (Hand(name).useMotor, Hand(name).motor.motorSpeed, Hand(name).motor.maxMotorTorque));
            Assert.False(player.canJump);
            Vector2 velocity = Get<Rigidbody2D>(name).velocity;
            // Horizontal speed is 25 times the x part of the unit vector toward the ball. For LL
            // at (-7.5, 0) and the ball at (-3.8, 4.5), that is 25 × 3.7 / 5.83 ≈ 15.9.
            Assert.Equal(25 * (ball - player.transform.position).normalized.x, velocity.x, 3);
            // The jump is a whole number from minJump up to but not including maxJump, that is 8
            // to 11.
            Assert.True(velocity.y >= player.minJump && velocity.y < player.maxJump && velocity.y == (int)velocity.y);
        }
        Do("click Listener stopLeftPlayers", "click Listener rightPlayersMovement");
        Assert.Equal(-400f, Hand("LL Player").motor.motorSpeed);
        Assert.Equal(400f, Hand("RR Player").motor.motorSpeed);
        Assert.Equal(0f, Get<Rigidbody2D>("RR Player").velocity.y);
        Rigidbody2D hand = Hand("RR Player").GetComponent<Rigidbody2D>();
        Do("click RR Player stopMovement");
        Assert.Equal((false, true), (Hand("RR Player").useMotor, hand.freezeRotation));
        Do("click RR Player playMovment");
        Assert.Equal((true, false), (Hand("RR Player").useMotor, hand.freezeRotation));
    }

    [Fact]
    public void LandingLetsOnlyPlayersJumpAgain()
    {
        Do("click Home on2P", "hit Ground RL Player");
        Assert.True(Get<PlayerMovement2D>("RL Player").canJump);
        // With its tag removed, RR's landing no longer lets it jump.
        GameObject.Find("RR Player").tag = "Untagged";
        Do("hit Ground RR Player");
        Assert.False(Get<PlayerMovement2D>("RR Player").canJump);
    }

    [Fact]
    public void PauseHoldsThePointResumeGoesOnRestartResetsAndHomeLeaves()
    {
        Do("click Home on2P");
        Score("Left", 1);
        // At timeScale 0 each frame adds no time, so the tween stays frozen and no Invoke comes
        // due during the five seconds.
        Do("enter Left Ball", "enter Left Ball", "click Listener pauseGame", "wait 5");
        Assert.True(GameObject.Find("PausePanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Scale("Point") < 1 && GlobalScript.lockPoint);
        Do("click Listener resumeGame", "wait 1.5");
        // Find returns only active objects, so null here means the panel was hidden.
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.Equal((1f, false), (Time.timeScale, GlobalScript.lockPoint));
        Do("enter Left Ball", "click Listener restartGame");
        // The second load is the restart.
        Assert.Equal(2, Count("Scene: Two Player"));
        Assert.Equal((1f, 0, false), (Time.timeScale, GlobalScript.rScore, GlobalScript.isFirstTime));
        Do("click Listener Home");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ComputerPlaysWhileTheBallIsOnItsSideAndHoldsWhenPaused()
    {
        Do("click Home on1P", "hit Ground LL Player", "enter LeftSide Ball");
        // Forty samples 0.1 seconds (5 frames) apart must catch the hand swinging both ways.
        float[] speeds = Enumerable.Range(0, 40).Select(_ => { Do("wait 0.1"); return Hand("LL Player").motor.motorSpeed; }).ToArray();
        Assert.Contains(400f, speeds);
        Assert.Contains(-400f, speeds);
        Assert.True(Get<Rigidbody2D>("LL Player").velocity.y > 0);
        Do("click Listener pauseGame");
        float held = Hand("LL Player").motor.motorSpeed;
        Assert.All(Enumerable.Range(0, 20), _ => { Do("wait 0.1"); Assert.Equal(held, Hand("LL Player").motor.motorSpeed); });
        Do("click Listener resumeGame", "exit LeftSide Ball", "wait 1.5");
        // Once the ball has left the left side, the hand stays at -400 on every sample.
        Assert.All(Enumerable.Range(0, 20), _ => { Do("wait 0.1"); Assert.Equal(-400f, Hand("LL Player").motor.motorSpeed); });
    }

    [Fact]
    public void ScoringShowsThenScoresThenMovesToTheNextPoint()
    {
        Do("click Home on2P");
        GameObject player = GameObject.Find("LL Player");
        // The first entry only shows the zone's sprite and leaves the score unchanged.
        Do("enter Right Ball");
        Assert.True(Get<SpriteRenderer>("Right").enabled);
        Assert.Equal(0, GlobalScript.bScore);
        Do("enter Right Ball", "wait 1");
        Assert.Equal((1, "1", true, 0.4f), (GlobalScript.bScore, Get<Text>("Blue Score").text, GlobalScript.lockPoint, Time.timeScale));
        Assert.InRange(Scale("Point"), 0.1f, 0.9f);
        Assert.Equal((1, 0), (Count("Sound: Right"), Count("Ad: video")));
        Do("wait 2");
        Assert.Equal((0f, false, false, 1f), (Scale("Point"), Get<SpriteRenderer>("Right").enabled, GlobalScript.lockPoint, Time.timeScale));
        // The players are rebuilt from the prefab, so the old LL Player object is gone and the
        // listener points at the new ones.
        Assert.NotSame(player, GameObject.Find("LL Player"));
        Assert.Equal(new[] { "LL Player", "LR Player", "RL Player", "RR Player" }.Select(GameObject.Find), Get<Listener>("Listener").players);
        Assert.Equal(new Vector3(3.8f, 4.5f, 0), GameObject.Find("Ball").transform.position);
        Score("Left", 1);
        // No full-screen ad after the first point, one after the second.
        Assert.Equal((1, 1), (GlobalScript.rScore, Count("Ad: video")));
    }

    [Fact]
    public void ScoringIgnoresOtherObjectsAndEntriesWhileLocked()
    {
        // Entries by a player rather than the ball never show the sprite.
        Do("click Home on2P", "enter Left LL Player", "enter Left LL Player");
        Assert.False(Get<SpriteRenderer>("Left").enabled);
        // Once a point is locked, the further entries add nothing to it.
        Do("enter Left Ball", "enter Left Ball", "enter Left Ball", "enter Left Ball");
        Assert.Equal(1, GlobalScript.rScore);
    }

    [Fact]
    public void RedWinShowsTheWinnerAndTheFinishPanel()
    {
        Do("click Home on2P");
        Score("Left", 5);
        Assert.Equal("Red Wins", Get<Text>("Winner").text);
        Assert.Equal((1f, 0f), (Scale("FinishPanel"), Scale("ResumeAdPanel")));
    }

    [Fact]
    public void BlueWinOffersTheResumeAdOnlyInOnePlayer()
    {
        Do("click Home on2P");
        Score("Right", 5);
        Assert.Equal(("Blue Wins", 1f, 0f), (Get<Text>("Winner").text, Scale("FinishPanel"), Scale("ResumeAdPanel")));
        Do("click Listener Home", "click Home on1P");
        Score("Right", 5);
        // The same blue win offers the rewarded video in "One Player" instead of the finish panel.
        Assert.Equal(("Blue Wins", 0f, 1f), (Get<Text>("Winner").text, Scale("FinishPanel"), Scale("ResumeAdPanel")));
    }

    [Fact]
    public void WatchedVideoRaisesTheLimitsAndResumesFromTheServingSide()
    {
        Do("click Home on1P");
        Score("Right", 5);
        Do("click ResumeAdPanel ok");
        Assert.Equal(1, Count("Ad: rewardedVideo"));
        // A fully watched video raises both zones' limits from 5 to 7.
        Assert.Equal((7, 7), (Get<PointDetection>("Left").scoreLimit, Get<PointDetection>("Right").scoreLimit));
        Assert.Equal((0f, 0f, false, 1f), (Scale("ResumeAdPanel"), Scale("FinishPanel"), GlobalScript.lockPoint, Time.timeScale));
        Assert.Equal(new Vector3(3.8f, 4.5f, 0), GameObject.Find("Ball").transform.position);
    }

    [Fact]
    public void UnfinishedOrMissingVideoAndCancelGoToTheFinishPanel()
    {
        Do("click Home on1P");
        Score("Right", 5);
        Action<string> choose = command =>
        {
            // Hiding the finish panel first makes each command prove that it shows the panel
            // again.
            GameObject.Find("FinishPanel").transform.localScale = Vector3.zero;
            Do(command);
            Assert.Equal((0f, 1f, 5), (Scale("ResumeAdPanel"), Scale("FinishPanel"), Get<PointDetection>("Right").scoreLimit));
        };
        Advertisement.result = ShowResult.Skipped;
        choose("click ResumeAdPanel ok");
        // A video that is not ready reports Failed to the callback.
        Advertisement.ready = false;
        choose("click ResumeAdPanel ok");
        choose("click ResumeAdPanel cancel");
    }

    [Fact]
    public void BalanceTurnsTheAngleErrorIntoTorque()
    {
        Do("click Home on2P", "turn LL Player 350");
        Equilbrium balance = Get<Equilbrium>("LL Player");
        Rigidbody2D body = Get<Rigidbody2D>("LL Player");
        // Turning to 350 leaves an error of 10 degrees, so the torque is 10 × (2 + 0.5 + 0.01) =
        // 25.1.
        float expected = 10 * (balance.presentCoefficient + balance.pastCoefficient + balance.futureCoefficient);
        Assert.Equal(expected, body.angularVelocity, 4);
        // Turning on toward the target, the derivative brakes the turn.
        Do("turn LL Player 355");
        // At 355 the error is 5 degrees: 25.1 + 5 × (2 - 0.5) + 15 × 0.01 = 32.75.
        expected += 5 * (balance.presentCoefficient - balance.pastCoefficient) + 15 * balance.futureCoefficient;
        Assert.Equal(expected, body.angularVelocity, 4);
    }

    [Fact]
    public void CameraFitsTheScreenToTheReferenceAspect()
    {
        // Starting again at 1440 by 1080 reloads Home with the narrower screen.
        Host.Start(1440, 1080);
        Do("click Home on2P");
        // The expected size is 5 × (16/9) / (4/3) ≈ 6.667.
        Assert.Equal(5 * (1920f / 1080) / (1440f / 1080), Camera.main.orthographicSize, 4);
    }
}
