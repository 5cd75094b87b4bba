// The start, in Unity's place: builds SampleScene and plays it from commands on standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// This is one frame's length. Wait turns seconds into whole frames of this size; press,
    /// release and touch each take one frame, and click takes two.
    /// </summary>
    public const float Frame = 1f / 60;

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so anything made here is in
    /// play at once, and its scripts start on the next Step if it is active.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y);
        return made;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // A prefab is an asset, not an object in play.
    static Rigidbody2D Item(string tag)
    {
        GameObject item = Make(tag, 0, 0, tag);
        item.AddComponent<CircleCollider2D>();
        item.AddComponent<StartNoclip>();
        // Taking the template out of Engine.objects keeps its StartNoclip from being started or
        // updated, and keeps FindGameObjectsWithTag from counting it. Copies made with Instantiate
        // register themselves again through the constructor.
        Engine.objects.Remove(item);
        return item.AddComponent<Rigidbody2D>();
    }

    public static void Wait(float seconds)
    {
        // The time is rounded to whole frames: 0.55 s gives 33 steps, and 0.12 s gives 7 (7.2
        // rounded). Zero or negative seconds step nothing.
        for (int n = (int)Math.Round(seconds * 60); n > 0; n--)
        {
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// This returns the first match in creation order, or null. Unlike FindGameObjectsWithTag it
    /// also finds inactive objects, as the hidden Restart needs. Clones, whose names end in
    /// "(Clone)", never match a plain name.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    public static void SampleScene()
    {
        GameObject wall = Make("Wall");
        wall.AddComponent<EdgeCollider2D>();
        wall.AddComponent<AudioSource>();
        wall.AddComponent<BumpSound>().bumps = new[] { Clip("bump1"), Clip("bump2") };
        InvertedEdges edges = wall.AddComponent<InvertedEdges>();
        edges.NumEdges = edges.high = 32;
        edges.Radius = 5;
        foreach (EaterType type in Enum.GetValues<EaterType>())
        {
            // The x position is 2 × the enum value − 2, so values 0, 1 and 2 stand at −2, 0 and 2.
            // The Boy sits one unit lower than the rest.
            GameObject eater = Make(type.ToString(), 2 * (int)type - 2, type == EaterType.Boy ? -3 : -2);
            eater.AddComponent<EatItem>().eater = type;
            eater.AddComponent<EdgeCollider2D>().isTrigger = true;
            // The score object is named after the eater so Main can read each score back by the
            // same enum names, in the same order.
            GameObject score = Make(type + "Score");
            score.AddComponent<Text>().text = "0";
            score.AddComponent<ShowScore>().mouth = eater;
        }
        // Only the Boy gets meal and bleugh clips and an AudioSource; the other eaters have none.
        EatItem boy = Find("Boy").GetComponent<EatItem>();
        boy.goodMeals = new[] { Clip("goodMeal1"), Clip("goodMeal2") };
        boy.bleugh = Clip("bleugh");
        boy.gameObject.AddComponent<AudioSource>();
        SpawnItems spawn = Make("Spawner", 0, 5.5f).AddComponent<SpawnItems>();
        spawn.itemGood = Item("GoodItem");
        spawn.itemBad = Item("BadItem");
        spawn.timePeriod = 2;
        spawn.RestartObject = Make("Round");
        IntermissionController round = spawn.RestartObject.AddComponent<IntermissionController>();
        round.ready = Make("Ready");
        foreach (string name in new[] { "Restart", "Quit" })
        {
            ClickRestart click = Make(name).AddComponent<ClickRestart>();
            click.up = new Sprite { name = name + "Up" };
            click.down = new Sprite { name = name + "Down" };
            click.quitInstead = name == "Quit";
            // Each button starts showing its up sprite.
            click.gameObject.AddComponent<SpriteRenderer>().sprite = click.up;
            // Restart is hidden until the round ends.
            click.gameObject.SetActive(click.quitInstead);
        }
        // Restart exists only after the loop above, so this lookup has to come after it.
        round.restart = Find("Restart");
        for (int i = 0; i < 3; i++)
        {
            Make("Chair", 0, 0, "Chair");
        }
        GameObject arm = Make("Arm", 0, 3);
        // The arm starts at 270 degrees about z, which the status line prints as arm 270.0.
        arm.transform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
        arm.AddComponent<PlayerControlledMovement>().speed = 90;
        arm.AddComponent<SpinToWin>();
        arm.AddComponent<TouchLine>();
        arm.AddComponent<LineRenderer>();
    }

    // As physics reports a contact.
    public static void Touch(string name, string tag)
    {
        // The target is found by name, and the item is the first active object with the tag.
        // Either may be null, and then the frame passes with no contact.
        GameObject target = Find(name), item = GameObject.FindGameObjectsWithTag(tag).FirstOrDefault();
        Collider2D a = target?.GetComponent<Collider2D>(), b = item?.GetComponent<Collider2D>();
        // The contact runs inside the step, after the Start of newly added scripts and before
        // Update.
        Engine.Step(Frame, () =>
        {
            if (a?.enabled == true && b?.enabled == true)
            {
                // If either side is a trigger, both get OnTriggerEnter2D with the other's
                // collider; otherwise both get OnCollisionEnter2D with a Collision2D that wraps
                // it. For example, an eater's trigger edge makes the eater and the item trade
                // trigger messages.
                bool trigger = a.isTrigger || b.isTrigger;
                string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                target.SendMessage(message, trigger ? b : new Collision2D { collider = b });
                item.SendMessage(message, trigger ? a : new Collision2D { collider = a });
            }
        });
    }

    public static void Click(string name)
    {
        GameObject target = Find(name);
        // Down and up go in two separate frames, so a script can react to the down before the up
        // arrives.
        foreach (string message in new[] { "OnMouseDown", "OnMouseUp" })
        {
            // An object not shown takes no click.
            Engine.Step(Frame, () => { if (target?.activeSelf == true) target.SendMessage(message); });
        }
    }

    public static void Main()
    {
        // The builder is registered by name so that SceneManager.LoadScene can rebuild the same
        // scene later.
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.Load("SampleScene");
        // The loop stops at the end of input, or once Application.Quit has been called, which is
        // checked before each line.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
        {
            // An empty line gives no w[0], and a bad number makes float.Parse fail. Both end in
            // the catch below, which reports the line and carries on.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0])
                {
                    case "wait": Wait(float.Parse(w[1])); break;
                    // The mouse position is in screen pixels. The button stays held over later
                    // frames until a release.
                    case "press": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2])); Input.mouseHeld = true; Engine.Step(Frame); break;
                    case "release": Input.mouseHeld = false; Engine.Step(Frame); break;
                    case "click": Click(w[1]); break;
                    case "touch": Touch(w[1], w[2]); break;
                    default: throw new FormatException();
                }
                // Scores follow the enum order. A line reads like t=3.02 scores 0 2 0 arm 271.5
                // good 1 bad 0 Ready, and TrimEnd drops the trailing space when neither Ready nor
                // Restart is shown.
                string scores = string.Join(" ", Enum.GetNames<EaterType>().Select(n => Find(n + "Score").GetComponent<Text>().text));
                string shown = string.Join(" ", new[] { "Ready", "Restart" }.Where(n => Find(n).activeSelf));
                Console.WriteLine($"t={Time.time:0.00} scores {scores} arm {Find("Arm").transform.rotation.eulerAngles.z:0.0} good {GameObject.FindGameObjectsWithTag("GoodItem").Length} bad {GameObject.FindGameObjectsWithTag("BadItem").Length} {shown}".TrimEnd());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read: " + line);
            }
        }
    }
}
