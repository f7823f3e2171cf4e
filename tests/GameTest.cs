using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Program;

// The scripts share static flags, the scene and the clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets what the scripts share, and catches what the player would hear and see.</summary>
public abstract class GameTest
{
    protected readonly StringWriter seen = new StringWriter();

    protected GameTest()
    {
        Enemies.gameOver = Enemies.pause = TutorialEnemy.gameOver = TutorialEnemy.pause = false;
        PlayGamesPlatform.RefuseSignIn = false;
        Social.Active = null;
        PlayerPrefs.DeleteAll();
        Console.SetOut(seen);
        Console.SetError(TextWriter.Null);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected int Heard(string clip) => seen.ToString().Split('\n').Count(l => l.StartsWith($"[sound] {clip} "));

    protected static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");

    /// <summary>Degrees turned about world up from one direction to the other.</summary>
    protected static float Turned(Vector3 from, Vector3 to) =>
        (float)(Math.Atan2(from.z * to.x - from.x * to.z, from.x * to.x + from.z * to.z) * Mathf.Rad2Deg);

    /// <summary>A camera that rotCamera turns about a sphere, after its first frame.</summary>
    protected static GameObject OrbitCamera()
    {
        Engine.NewScene("Drag");
        GameObject camera = Make("Camera", new Vector3(0, 5, -30), typeof(rotCamera));
        camera.GetComponent<rotCamera>().target = Make("Sphere", Vector3.zero);
        Engine.Frame();
        return camera;
    }

    /// <summary>The level with its spawner held back, and one creature of this kind on the path's start.</summary>
    protected static GameObject LevelWithWalker<T>() where T : MonoBehaviour
    {
        Program.LevelScene();
        Find<SpawnPoint>("SpawnPoint").timeBetweenWaves = 1000;
        return Make("Walker", new Vector3(0, 0, -15), typeof(T), typeof(Animator), typeof(Collider));
    }

    /// <summary>Walks a creature of this kind in the level until it reaches the cabin, then starts another of
    /// its kind. Gives its last speed and how near it came to the first waypoint of its path.</summary>
    protected static (float speed, float nearest) WalkToTheCabin<T>() where T : MonoBehaviour
    {
        GameObject walker = LevelWithWalker<T>();
        float nearest = float.MaxValue;
        for (int i = 0; i < 2000 && GameObject.Find("Walker") != null; i++)
        {
            Engine.Frame();
            Vector3 p = walker.transform.position;
            nearest = Math.Min(nearest, Vector3.Distance(new Vector3(p.x < 0 ? -15 : 15, 0, 0), p));
        }
        Assert.Null(GameObject.Find("Walker"));
        Assert.True(Enemies.gameOver);
        Make("Next", new Vector3(0, 0, -15), typeof(T), typeof(Animator));
        Engine.Frame();
        return ((float)typeof(T).GetField("speed").GetValue(walker.GetComponent<T>()), nearest);
    }
}
