/*
 * Plays SampleScene frame by frame through Program's Wait, Touch and Click, and checks scores,
 * sounds, spawning, the round's timing, the buttons, the arm and the wall. The constructor
 * rebuilds the scene for each test and steps one frame so the scripts' Start has run. Throw swaps
 * the spawner's first item for a chosen mix of good and bad items. Engine, Input, Time and
 * Application keep their state in statics, so each test begins with whatever time and flags the
 * one before it left.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// One class: the stand-in's state is static, so the tests must not run in parallel.
public class GameTests
{
    /// <summary>
    /// The flags are reset here because a test can leave them set, as ClickRestartReloadsOrQuits
    /// leaves Application.quit. Time.time is never reset, so the tests measure by waits and not by
    /// Time.time.
    /// </summary>
    public GameTests()
    {
        Input.mouseHeld = Application.quit = false;
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.Load("SampleScene");
        // This first frame starts the scripts, and with them the spawner's first throw, which
        // Throw and StartNoclipWaitsHalfASecond take as the last object.
        Engine.Step(Frame);
    }

    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static GameObject[] Items(string tag) => GameObject.FindGameObjectsWithTag(tag);
    /// <summary>
    /// The newest object, since GameObject's constructor appends each new object to Engine.objects.
    /// </summary>
    static GameObject Last() => Engine.objects[^1];

    // Takes back the spawner's first throw, the last object, and throws these instead.
    static void Throw(params bool[] good)
    {
        SpawnItems spawn = Get<SpawnItems>("Spawner");
        // Disabling the spawner stops further throws, so after this only the chosen items are in
        // play.
        spawn.enabled = false;
        Engine.objects.Remove(Last());
        Array.ForEach(good, g => UnityEngine.Object.Instantiate(g ? spawn.itemGood : spawn.itemBad));
        // This is 33 frames, past the half second before an item's collider is enabled, so Touch
        // finds live colliders.
        Wait(0.55f);
    }

    [Fact]
    public void EatItemScoresAGrowingBonusAndCostsTwo()
    {
        Throw(true, true, true, true, false, true);
        // These are the expected running totals. Good items add 1, 2, 3 and then 3 again, the bad
        // one takes 2 (9 to 7), and the next good item adds 1, so the bonus stops growing at 3 and
        // starts over after a bad item.
        int[] scores = { 1, 3, 6, 9, 7, 8 };
        for (int i = 0; i < scores.Length; i++)
        {
            string tag = i == 4 ? "BadItem" : "GoodItem";
            int left = Items(tag).Length;
            Touch("Dog", tag);
            Assert.Equal(scores[i], Get<EatItem>("Dog").score);
            // Seven frames let the eaten item go before the count is checked.
            Wait(0.12f);
            Assert.Equal(left - 1, Items(tag).Length);
        }
    }

    [Fact]
    public void BoySaysWhatHeAteAndCatBouncesABadItem()
    {
        Throw(true, false, false);
        AudioSource boy = Get<AudioSource>("Boy");
        Touch("Boy", "GoodItem");
        Assert.Contains(boy.clip, Get<EatItem>("Boy").goodMeals);
        // This is 66 frames, past the one second that the Boy's first clip counts as playing.
        Wait(1.1f);
        Touch("Boy", "BadItem");
        Assert.Equal(Get<EatItem>("Boy").bleugh, boy.clip);
        Assert.True(boy.isPlaying);
        Wait(0.12f);
        // The Cat turns its edge solid to bounce the bad item, then back into a trigger within
        // seven frames. The Boy ate one of the two bad items, so the bounced one is the only one
        // left.
        Touch("Cat", "BadItem");
        Assert.False(Get<EdgeCollider2D>("Cat").isTrigger);
        Wait(0.12f);
        Assert.True(Get<EdgeCollider2D>("Cat").isTrigger);
        Assert.Single(Items("BadItem"));
    }

    [Fact]
    public void ShowScoreShowsTheScore()
    {
        Get<EatItem>("Cat").score = 5;
        Engine.Step(Frame);
        Assert.Equal("5", Get<Text>("CatScore").text);
    }

    [Fact]
    public void BumpSoundOnlyForALiveBadItem()
    {
        Throw(true, false);
        AudioSource wall = Get<AudioSource>("Wall");
        Touch("Wall", "GoodItem");
        Assert.False(wall.isPlaying);
        Touch("Wall", "BadItem");
        Assert.Contains(wall.clip, Get<BumpSound>("Wall").bumps);
        Assert.True(wall.isPlaying);
        Wait(1.1f);
        // A bad item marked dead no longer makes the wall bump.
        Items("BadItem")[0].GetComponent<StartNoclip>().alreadyDead = true;
        Touch("Wall", "BadItem");
        Assert.False(wall.isPlaying);
    }

    [Fact]
    public void StartNoclipWaitsHalfASecond()
    {
        CircleCollider2D collider = Last().GetComponent<CircleCollider2D>();
        Wait(0.45f);
        Assert.False(collider.enabled);
        Wait(0.1f);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void SpawnItemsThrowsFasterTowardTheCentreThenStops()
    {
        // After one frame the period reads 1.8, though the scene set it to 2.
        Assert.Equal(1.8f, Get<SpawnItems>("Spawner").timePeriod, 3);
        int count = Engine.objects.Count;
        // Waiting 12.2 s brings ten more throws, and the next ten seconds bring only one, so
        // throwing stops after eleven beyond the first.
        Wait(12.2f);
        Assert.Equal(count + 10, Engine.objects.Count);
        Wait(10);
        Assert.Equal(count + 11, Engine.objects.Count);
        // Index count − 1 is the first throw, so these are all twelve items. Each must leave at
        // 5.5 units a second, within 35 degrees of straight down.
        foreach (GameObject item in Engine.objects.GetRange(count - 1, 12))
        {
            Vector2 v = item.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(5.5f, MathF.Sqrt(v.x * v.x + v.y * v.y), 3);
            Assert.InRange(Vector3.SignedAngle(new Vector3(0, -1), new Vector3(v.x, v.y), Vector3.forward), -35, 35);
        }
    }

    [Fact]
    public void IntermissionEndsTheRoundAt60Seconds()
    {
        // Ready is still shown 1.45 s after the first frame and is gone 0.1 s later.
        Wait(1.45f);
        Assert.True(Find("Ready").activeSelf);
        Wait(0.1f);
        Assert.False(Find("Ready").activeSelf);
        // About 59.97 s in, the chairs remain. After 1.1 s more, past 60 s, they are gone, and
        // after another 1.1 s no good item is left and Restart shows.
        Wait(58.4f);
        Assert.Equal(3, Items("Chair").Length);
        Wait(1.1f);
        Assert.Empty(Items("Chair"));
        Wait(1.1f);
        Assert.Empty(Items("GoodItem"));
        Assert.True(Find("Restart").activeSelf);
    }

    [Fact]
    public void IntermissionEndsEarlyWithOneGoodItemLeft()
    {
        Wait(13);
        // Only the first good item is kept. Within about 1.05 s the chairs go, and about 2 s after
        // that Restart shows.
        Array.ForEach(Items("GoodItem")[1..], item => Engine.objects.Remove(item));
        Wait(1.05f);
        Assert.Empty(Items("Chair"));
        Wait(2.1f);
        Assert.True(Find("Restart").activeSelf);
    }

    [Fact]
    public void ClickRestartReloadsOrQuits()
    {
        GameObject quit = Find("Quit"), dog = Find("Dog");
        // The message is sent directly, so the pressed sprite is checked without any frame
        // passing.
        quit.SendMessage("OnMouseDown");
        Assert.Equal("QuitDown", quit.GetComponent<SpriteRenderer>().sprite.name);
        Find("Restart").SetActive(true);
        Click("Restart");
        // Restart reloads at the end of its frame, so Dog is a new object, and Click finds Quit
        // afresh in the new scene.
        Assert.NotSame(dog, Find("Dog"));
        Click("Quit");
        Assert.Equal("QuitUp", Get<SpriteRenderer>("Quit").sprite.name);
        Assert.True(Application.quit);
    }

    [Fact]
    public void DraggingTurnsTheArmAtSpeedUpTo330()
    {
        Input.mouseHeld = true;
        // Screen (400,100) is world (0,−2) and (600,300) is world (2,0). After the second frame
        // the arm has turned 1.5 degrees from 270, which is a speed of 90 times one frame.
        Input.mousePosition = new Vector3(400, 100);
        Engine.Step(Frame);
        Input.mousePosition = new Vector3(600, 300);
        Engine.Step(Frame);
        Assert.Equal(271.5f, Find("Arm").transform.rotation.eulerAngles.z, 2);
        Wait(1);
        Assert.InRange(Find("Arm").transform.rotation.eulerAngles.z, 328.4f, 330);
    }

    [Fact]
    public void SpinToWinReloadsOnlyWhenReleasedOutside240To300()
    {
        GameObject arm = Find("Arm");
        // Released at 240 or 300, or held at 239, the arm is kept. Released at 239, the scene
        // reloads and Find returns a new arm.
        foreach ((float angle, bool held) in new[] { (240f, false), (300f, false), (239f, true), (239f, false) })
        {
            Assert.Same(arm, Find("Arm"));
            arm.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            Input.mouseHeld = held;
            Engine.Step(Frame);
        }
        Assert.NotSame(arm, Find("Arm"));
    }

    [Fact]
    public void InvertedEdgesPutsTheWallOnItsCircle()
    {
        Vector2[] points = Get<EdgeCollider2D>("Wall").points;
        // NumEdges 32 gives 33 points, each one Radius, 5 units, from the origin.
        Assert.Equal(33, points.Length);
        Assert.All(points, p => Assert.Equal(5, MathF.Sqrt(p.x * p.x + p.y * p.y), 3));
    }

    [Fact]
    public void TouchLineFollowsTheArm()
    {
        // The line's second point has the arm's height, y = 3.
        Assert.Equal(3, Get<LineRenderer>("Arm").positions[1].y);
    }
}
