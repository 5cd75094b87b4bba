using System;
using UnityEngine;
using Xunit;
using static Program;

// One class: the stand-in's state is static, so the tests must not run in parallel.
public class GameTests
{
    public GameTests()
    {
        Input.mouseHeld = Application.quit = false;
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.Load("SampleScene");
        Engine.Step(Frame);
    }

    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static GameObject[] Items(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject Last() => Engine.objects[^1];

    // Takes back the spawner's first throw, the last object, and throws these instead.
    static void Throw(params bool[] good)
    {
        SpawnItems spawn = Get<SpawnItems>("Spawner");
        spawn.enabled = false;
        Engine.objects.Remove(Last());
        Array.ForEach(good, g => UnityEngine.Object.Instantiate(g ? spawn.itemGood : spawn.itemBad));
        Wait(0.55f);
    }

    [Fact]
    public void EatItemScoresAGrowingBonusAndCostsTwo()
    {
        Throw(true, true, true, true, false, true);
        int[] scores = { 1, 3, 6, 9, 7, 8 };
        for (int i = 0; i < scores.Length; i++)
        {
            string tag = i == 4 ? "BadItem" : "GoodItem";
            int left = Items(tag).Length;
            Touch("Dog", tag);
            Assert.Equal(scores[i], Get<EatItem>("Dog").score);
            Wait(0.12f);
            Assert.Equal(left - 1, Items(tag).Length);
        }
    }
}
