// The start of the game here. It does the engine's host part and no more: it builds each scene
// from the scripts in src/, feeds touches as a player would, runs frames, and prints what the
// player sees. The engine's log goes to Player.log.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static GameObject connectedMenu, playGames, canvas;

    public static void Main()
    {
        // Whatever writes to standard error goes to Player.log. All three scenes play inside this
        // block, so the file stays open until the last one ends and is closed even if one throws.
        using (StreamWriter log = File.CreateText("Player.log"))
        {
            Console.SetError(log);
            PlayMenu();
            PlayTutorial();
            PlayLevel();
        }
    }

    static void Show(string seen) => Console.WriteLine(seen);

    public static GameObject Make(string name, Vector3 position, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.position = position;
        return made;
    }

    static void Path(params Vector3[] points)
    {
        // Each point becomes a child in the order given. SetParent does not move it, so the points
        // keep their world positions.
        GameObject path = Make("Path", Vector3.zero, typeof(WayPoints));
        path.tag = "path";
        foreach (Vector3 point in points) Make("WayPoint", point).transform.SetParent(path.transform);
    }

    static GameObject MainCamera(Vector3 position, params Type[] scripts)
    {
        // Camera is put first so it is added ahead of the scripts. The MainCamera tag is what
        // Camera.main looks for.
        GameObject camera = Make("Main Camera", position, scripts.Prepend(typeof(Camera)).ToArray());
        camera.tag = "MainCamera";
        return camera;
    }

    static GameObject Cabin() => Make("CabinModel", new Vector3(0, 0, 20), typeof(Collider));

    public static void MenuScene()
    {
        Engine.NewScene("Menu");
        GameObject sphere = Make("Sphere", Vector3.zero);
        var orbit = MainCamera(new Vector3(0, 5, -30), typeof(OrbitAndOpenMenu)).GetComponent<OrbitAndOpenMenu>();
        orbit.sphere = sphere;
        orbit.menu = Make("Menu", Vector3.zero, typeof(Animator));
        connectedMenu = Make("ConnectedMenu", Vector3.zero);
        // Hidden until sign-in succeeds; the SignIn test expects it shown after one frame.
        connectedMenu.SetActive(false);
        playGames = Make("PlayGames", Vector3.zero, typeof(GooglePlayGameServicesInitial));
        playGames.GetComponent<GooglePlayGameServicesInitial>().connectedMenu = connectedMenu;
    }

    public static void TutorialScene()
    {
        Engine.NewScene("Tutorial");
        canvas = Make("Canvas", Vector3.zero, typeof(Animator), typeof(Tutorial));
        canvas.GetComponent<Tutorial>().sentenceText = Make("SentenceText", Vector3.zero, typeof(Text)).GetComponent<Text>();
        Make("DialogueTrigger", Vector3.zero, typeof(DialogueTrigger)).GetComponent<DialogueTrigger>().dialogue =
            new Dialogue { sentences = new[] { "Creatures walk the paths to your cabin.", "Tap one to kill it.", "Stay alive as long as you can." } };
        Make("ContinueButton", Vector3.zero);
        Cabin().GetComponent<Collider>().radius = 3;
        Path(new Vector3(0, 0, 5), new Vector3(0, 0, 20));
        Make("TutorialZombie", new Vector3(0, 0, -5), typeof(TutorialEnemy), typeof(Animator), typeof(Collider));
    }

    public static void LevelScene()
    {
        Engine.NewScene("Level");
        GameObject planet = Make("Sphere", Vector3.zero, typeof(GravityAttractor));
        planet.tag = "Planet";
        Make("Crate", new Vector3(0, 30, 0), typeof(GravityBody));
        Cabin().GetComponent<Collider>().radius = 3;
        Path(new Vector3(-15, 0, 0), new Vector3(0, 0, 18));
        Path(new Vector3(15, 0, 0), new Vector3(0, 0, 18));
        // The tag is set once on the template. Instantiate copies the tag to every clone, and the
        // tests count creatures by it.
        GameObject zombie = Engine.Prefab(Make("Zombie", Vector3.zero, typeof(Enemies), typeof(EnemyClone), typeof(Collider), typeof(Animator), typeof(AudioSource)));
        zombie.tag = "Enemy";
        zombie.GetComponent<Collider>().radius = 1;
        Spawner("SpawnPoint", new Vector3(0, 0, -15), zombie);
        canvas = Make("Canvas", Vector3.zero, typeof(Timer), typeof(AudioSource));
        var timer = canvas.GetComponent<Timer>();
        timer.gameOverSound = new AudioClip { name = "game over" };
        // These are turned on as the level time passes: WaveSchedule expects the second spawner on
        // by t = 31 and the fence by t = 41.
        timer.activable = new[] { Spawner("SpawnPoint2", new Vector3(-25, 0, -5), zombie), Make("Fence", new Vector3(0, 0, 10)) };
        timer.timerText = Make("TimeText", Vector3.zero, typeof(Text)).GetComponent<Text>();
        timer.highScoreText = Make("TopTimeText", Vector3.zero, typeof(Text)).GetComponent<Text>();
        timer.buttons = Make("Buttons", Vector3.zero, typeof(Animator));
        timer.buttonsPause = Make("PauseButtons", Vector3.zero, typeof(Animator));
        Make("Timer", Vector3.zero, typeof(Animator));
        MainCamera(new Vector3(0, 30, -40), typeof(rotCamera), typeof(PinchZoom)).GetComponent<rotCamera>().target = planet;
    }

    static GameObject Spawner(string name, Vector3 position, GameObject enemy)
    {
        GameObject spawner = Make(name, position, typeof(SpawnPoint), typeof(AudioSource));
        var spawn = spawner.GetComponent<SpawnPoint>();
        // These clip names are what the tests count with Heard, one per spawn or kill.
        spawn.spawnSound = new AudioClip { name = "spawn" };
        spawn.deathSound = new AudioClip { name = "death" };
        // These counts change with the level time. WaveSchedule finds the first wave at 7 after
        // two frames, not 3.
        spawn.waves = new[] {
            new SpawnPoint.Wave { name = "1", enemy = enemy.transform, count = 3, rate = 2 },
            new SpawnPoint.Wave { name = "2", enemy = enemy.transform, count = 5, rate = 2 } };
        return spawner;
    }

    /// <summary>One frame with a finger put down on the creature, as the player taps it.</summary>
    public static void Tap(GameObject creature)
    {
        // Aims the touch at the creature's screen pixel; the depth in z is dropped.
        Vector3 pixel = Camera.main.WorldToScreenPoint(creature.transform.position);
        Input.touches = new[] { new Touch { position = new Vector2(pixel.x, pixel.y), phase = TouchPhase.Began } };
        Engine.Frame();
    }

    static void PlayMenu()
    {
        MenuScene();
        Engine.Run(1f);
        Show($"Menu: camera at {Camera.main.transform.position}, signed in: {Social.localUser.authenticated}, connected menu shown: {connectedMenu.activeSelf}");
        Show("Leaderboard button pressed");
        playGames.GetComponent<GooglePlayGameServicesInitial>().ShowLeaderboardsUI();
    }

    static void PlayTutorial()
    {
        TutorialScene();
        Engine.Frame();
        Text sentence = canvas.GetComponent<Tutorial>().sentenceText;
        GameObject.Find("DialogueTrigger").GetComponent<DialogueTrigger>().TriggerDialogue();
        Show("Tutorial: " + sentence.text);
        // Presses Continue until the button goes away. TutorialDialogue shows it gone once the
        // third and last sentence is up, so this takes two presses.
        for (Engine.Frame(); GameObject.Find("ContinueButton") != null; Engine.Frame())
        {
            canvas.GetComponent<Tutorial>().DisplayNextSentence();
            Show("Continue pressed: " + sentence.text);
        }
        while (GameObject.Find("TutorialZombie") != null) Engine.Frame();
        Show($"Tutorial creature reached the cabin at {Time.time:F1} s and left; game over: {Enemies.gameOver}");
    }

    static void PlayLevel()
    {
        LevelScene();
        var timer = canvas.GetComponent<Timer>();
        Engine.Frame();
        Show("Level: " + timer.highScoreText.text);
        // Each pass runs a second of frames, so each of the rounded times 2, 3, 4 and 21 is met on
        // about one pass.
        while (!Enemies.gameOver && timer.t < 90)
        {
            Engine.Run(1f);
            GameObject[] creatures = GameObject.FindGameObjectsWithTag("Enemy");
            Show($"{timer.timerText.text}  {timer.highScoreText.text}  creatures: {creatures.Length}");
            // Taps only in the first 20 s. After that, creatures are left alone and the loop ends
            // at game over or 90 s.
            if (creatures.Length > 0 && timer.t < 20)
            {
                Tap(creatures[0]);
                Show("Tapped a creature: " + (creatures[0].GetComponent<Animator>().GetBool("Death") ? "killed" : "missed"));
            }
            if (Math.Round(timer.t) == 2) Show($"Crate falling toward the planet, now at {GameObject.Find("Crate").transform.position}");
            if (Math.Round(timer.t) == 3)
            {
                for (int i = 0; i < 10; i++) Drag(3, 0);
                Show($"Dragged: camera at {Camera.main.transform.position}");
            }
            if (Math.Round(timer.t) == 4)
            {
                // The first call sets the baseline at 100 px apart; the ten moves then spread the
                // fingers out to 1100 px.
                for (int i = 0; i <= 10; i++) Pinch(i == 0 ? TouchPhase.Began : TouchPhase.Moved, 100 + 100 * i);
                Show($"Pinched: camera at {Camera.main.transform.position}");
            }
            if (Math.Round(timer.t) == 21) Pause();
        }
        Show($"Game over: {timer.timerText.text}, {timer.highScoreText.text}, buttons out: {timer.buttons.GetComponent<Animator>().GetBool("ButtonsOut")}");
    }

    /// <summary>One frame with one finger moved by this many pixels.</summary>
    public static void Drag(float x, float y)
    {
        Input.touches = new[] { new Touch { deltaPosition = new Vector2(x, y), phase = TouchPhase.Moved } };
        Engine.Frame();
    }

    /// <summary>One frame with two fingers this many pixels apart.</summary>
    public static void Pinch(TouchPhase phase, float apart)
    {
        // Both fingers sit on one row, so their distance is exactly apart.
        Input.touches = new[] { new Touch { position = new Vector2(600, 360), phase = phase },
                                new Touch { position = new Vector2(600 + apart, 360), phase = phase } };
        Engine.Frame();
    }

    /// <summary>As the pause button would: sets Enemies.pause for a second, then clears it.</summary>
    static void Pause()
    {
        Enemies.pause = true;
        // The level time stands still during this second, as the Pause test checks.
        Engine.Run(1f);
        Show("Paused for 1 s: " + canvas.GetComponent<Timer>().timerText.text);
        Enemies.pause = false;
    }
}
