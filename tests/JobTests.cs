/*
 * Runs each scene that Program builds through Engine frames and checks a visible result of each
 * job: the menu camera's turn, sign-in, the leaderboard, creatures walking and dying, waves, the
 * timer and best time, cloud saving, pause, camera and object drags, gravity and the tutorial.
 * Each test starts from the state GameTest resets and moves time forward only by calling
 * Engine.Frame. Sounds and leaderboard output are read from the console text captured in seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

/// <summary>One test for each job the scripts set out to do, in the scenes the example builds.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenuCamera()
    {
        Program.MenuScene();
        Engine.Frame();
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;
        Frames(50);
        // After 50 frames the menu's buttons are out. The camera has turned exactly 10 degrees
        // about world up, keeping its height and its distance from the origin, and it still faces
        // the origin.
        Assert.True(Find<Animator>("Menu").GetBool("ButtonsOut"));
        Assert.Equal(10f, Turned(before, camera.position), 2);
        Assert.Equal(before.y, camera.position.y, 3);
        Assert.Equal(before.magnitude, camera.position.magnitude, 3);
        Near(-camera.position.normalized, camera.forward);
    }

    [Fact]
    public void SignIn()
    {
        Program.MenuScene();
        Engine.Frame();
        // Sign-in is finished by the end of the first menu frame: by then the Play Games platform
        // is active, its user is signed in and the connected menu is shown.
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.True(Social.localUser.authenticated);
        Assert.True(Program.connectedMenu.activeSelf);
    }

    [Fact]
    public void LeaderboardButton()
    {
        Program.MenuScene();
        Engine.Frame();
        Program.playGames.GetComponent<GooglePlayGameServicesInitial>().ShowLeaderboardsUI();
        // The leaderboard shows only as a line written to standard output, so the test looks for
        // that line in the captured text.
        Assert.Contains("[leaderboard] LEADERBOARD_UI_ID", seen.ToString());
    }

    [Fact]
    public void CreatureWalkAndCabin()
    {
        (float speed, float nearest) = WalkToTheCabin<Enemies>();
        // WalkToTheCabin reads the speed after a second walker has started. So gameOver being
        // false here means that starting a new Enemies walker clears the flag the first one set. A
        // nearest of 3 or less shows the walk passed by the first waypoint.
        Assert.Equal(3f, speed);
        Assert.True(nearest <= 3f);
        Assert.False(Enemies.gameOver);
    }

    [Fact]
    public void SecondCreature()
    {
        (float speed, float nearest) = WalkToTheCabin<Enemy2>();
        // Enemy2 walks at 2 and, unlike Enemies, leaves gameOver set after the next walker starts.
        Assert.Equal(2f, speed);
        Assert.True(nearest <= 3f);
        Assert.True(Enemies.gameOver);
    }

    [Fact]
    public void TutorialCreature()
    {
        Program.TutorialScene();
        // Only Enemies.pause is set, yet the tutorial creature still walks off within 250 frames,
        // so it does not obey that flag. Its reaching the end does not set Enemies.gameOver.
        Enemies.pause = true;
        Frames(50);
        Assert.NotNull(GameObject.Find("TutorialZombie"));
        Frames(200);
        Assert.Null(GameObject.Find("TutorialZombie"));
        Assert.False(Enemies.gameOver);
    }

    [Fact]
    public void Waves()
    {
        Program.LevelScene();
        var spawned = new List<float>();
        // The 15 s bound stops the loop if fewer than seven creatures ever appear. A frame that
        // raises the count of Enemy-tagged objects records the time it happened.
        while (spawned.Count < 7 && Time.time < 15)
        {
            Engine.Frame();
            if (GameObject.FindGameObjectsWithTag("Enemy").Length > spawned.Count) spawned.Add(Time.time);
        }
        Assert.Equal(7, spawned.Count);
        Assert.InRange(spawned[0], 5.5f, 5.6f);
        // Skip(1).Zip pairs each spawn time with the one before it, so every gap must round to 1
        // s. The seven therefore come one per second from about 5.5 s.
        Assert.All(spawned.Skip(1).Zip(spawned), pair => Assert.Equal(1f, pair.First - pair.Second, 1));
        Assert.Equal(7, Heard("spawn"));
        GameObject[] wave = GameObject.FindGameObjectsWithTag("Enemy");
        // Each creature in the wave is a fresh clone of the Zombie prefab and is not dying.
        Assert.All(wave, c => Assert.False(c.GetComponent<Animator>().GetBool("Death")));
        Assert.All(wave, c => Assert.Equal("Zombie(Clone)", c.name));

        Frames(100);
        Assert.Equal(7, GameObject.FindGameObjectsWithTag("Enemy").Length);
        foreach (GameObject creature in wave) UnityEngine.Object.Destroy(creature);
        float cleared = Time.time;
        Engine.Frame();
        while (GameObject.FindGameObjectWithTag("Enemy") == null && Time.time < cleared + 10) Engine.Frame();
        // The next wave must start 5.5 to 6.6 s after the wave is destroyed, close to the delay
        // before the first wave.
        Assert.InRange(Time.time - cleared, 5.5f, 6.6f);
    }

    [Fact]
    public void TapToKill()
    {
        Program.LevelScene();
        while (GameObject.FindGameObjectWithTag("Enemy") == null) Engine.Frame();
        GameObject creature = GameObject.FindGameObjectWithTag("Enemy");
        // A tap kills at once by setting Death. The body stays for 20 more frames, is gone by 30,
        // and the death sound plays once.
        Program.Tap(creature);
        Assert.True(creature.GetComponent<Animator>().GetBool("Death"));
        Frames(20);
        Assert.NotNull(GameObject.Find(creature.name));
        Frames(10);
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
        Assert.Equal(1, Heard("death"));
    }

    [Fact]
    public void SurvivalTimeAndBestTime()
    {
        Program.LevelScene();
        Engine.Frame();
        Timer timer = Program.canvas.GetComponent<Timer>();
        // With no stored best, the top time reads 00:00 on the first frame.
        Assert.Equal("Top Time: 00:00", timer.highScoreText.text);
        Frames(110);
        Assert.Equal("Time: 00:02", timer.timerText.text);
        Assert.Equal("Top Time: 00:02", timer.highScoreText.text);
        // The stored best is the time rounded to two decimals; for example, 2.3456 becomes 234.56,
        // rounds to 235 and is stored as 2.35.
        Assert.Equal(Mathf.Round(timer.t * 100f) / 100f, PlayerPrefs.GetFloat("Level"));

        // Reload drops the prefs held in memory, so the next read comes from PlayerPrefs.txt.
        // Seeing 00:02 again in a new level proves the best time was written to that file.
        PlayerPrefs.Reload();
        Program.LevelScene();
        Engine.Frame();
        Assert.Equal("Top Time: 00:02", Program.canvas.GetComponent<Timer>().highScoreText.text);
        timer = Program.canvas.GetComponent<Timer>();
        // 125 s is shown as minutes and seconds: 02:05.
        timer.t = 125f;
        Engine.Frame();
        Assert.Equal("Time: 02:05", timer.timerText.text);
    }

    [Fact]
    public void WaveSchedule()
    {
        Program.LevelScene();
        Timer timer = Program.canvas.GetComponent<Timer>();
        SpawnPoint main = Find<SpawnPoint>("SpawnPoint");
        Frames(2);
        Assert.Equal(7, main.waves[0].count);
        // The main spawner starts at seven per wave, and both extra spawners are hidden.
        Assert.False(timer.activable[0].activeSelf || timer.activable[1].activeSelf);
        // The times 31, 41 and 61 each lie just past a step of the schedule. At 31 the first extra
        // spawner appears. At 41 the main wave grows to 10 and the second spawner appears. At 61
        // the first extra spawner sends 8 and the main spawner drops to 3.
        timer.t = 31;
        Engine.Frame();
        Assert.True(timer.activable[0].activeSelf);
        timer.t = 41;
        Engine.Frame();
        Assert.Equal(10, main.waves[0].count);
        Assert.True(timer.activable[1].activeSelf);
        timer.t = 61;
        Engine.Frame();
        Assert.Equal(8, timer.activable[0].GetComponent<SpawnPoint>().waves[0].count);
        Assert.Equal(3, main.waves[0].count);
    }

    [Fact]
    public void ScoreReportAndCloudSave()
    {
        // The menu frame signs in first, so the level has a signed-in platform to report to.
        Program.MenuScene();
        Engine.Frame();
        Program.LevelScene();
        Frames(50);
        Timer timer = Program.canvas.GetComponent<Timer>();
        var platform = (PlayGamesPlatform)Social.Active;
        // The score is the survival time in milliseconds, cut to a long. The cloud save named
        // FingersvsZomibes holds the local best as ASCII text in invariant format.
        Assert.Equal((long)(timer.t * 1000), platform.scores["LEADERBOARD_ID"]);
        var save = platform.SavedGame.saves["FingersvsZomibes"];
        Assert.Equal(PlayerPrefs.GetFloat("Level").ToString(System.Globalization.CultureInfo.InvariantCulture), Encoding.ASCII.GetString(save.Data));
        Assert.StartsWith("Saved at ", save.Description);
    }

    [Fact]
    public void CloudLoad()
    {
        Program.MenuScene();
        Engine.Frame();
        Program.LevelScene();
        Frames(50);
        // best is checked to be above zero because GetFloat gives 0 for a missing key, and a
        // restore of nothing would then match as well.
        float best = PlayerPrefs.GetFloat("Level");
        PlayerPrefs.DeleteAll();
        // With the local copy wiped, OpenSave(false) must bring the cloud copy back into
        // PlayerPrefs.
        Program.canvas.GetComponent<Timer>().OpenSave(false);
        Assert.True(best > 0);
        Assert.Equal(best, PlayerPrefs.GetFloat("Level"));
    }

    [Fact]
    public void GameOver()
    {
        Program.LevelScene();
        Frames(10);
        Timer timer = Program.canvas.GetComponent<Timer>();
        // Game over freezes the timer and plays its sound once over ten frames, not once per
        // frame. It also sets the timer's game-over state and brings out the buttons.
        Enemies.gameOver = true;
        float t = timer.t;
        Frames(10);
        Assert.Equal(t, timer.t);
        Assert.Equal(1, Heard("game over"));
        Assert.True(Find<Animator>("Timer").GetBool("TimerGameOver"));
        Assert.True(timer.buttons.GetComponent<Animator>().GetBool("ButtonsOut"));
    }

    [Fact]
    public void Pause()
    {
        GameObject walker = LevelWithWalker<Enemies>();
        // LevelWithWalker holds waves back with a gap of 1000. A gap of 5 puts a wave back in
        // reach, so the empty Enemy search later shows that the pause held the spawner, not the
        // long delay.
        Find<SpawnPoint>("SpawnPoint").timeBetweenWaves = 5;
        Frames(10);
        Timer timer = Program.canvas.GetComponent<Timer>();
        Animator pauseButtons = timer.buttonsPause.GetComponent<Animator>();
        Transform camera = Camera.main.transform;
        Enemies.pause = true;
        (Vector3 at, Vector3 cameraAt, float t) = (walker.transform.position, camera.position, timer.t);
        // While paused, a drag and a pinch move nothing. The pause buttons come out, and once
        // pushed back in they stay in for 300 frames.
        Drag(30, 0);
        Pinch(TouchPhase.Began, 200);
        Pinch(TouchPhase.Moved, 400);
        Assert.True(pauseButtons.GetBool("ButtonsOut"));
        pauseButtons.SetBool("ButtonsOut", false);
        Frames(300);
        Assert.False(pauseButtons.GetBool("ButtonsOut"));
        Assert.Equal((at, cameraAt, t), (walker.transform.position, camera.position, timer.t));
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));

        // TimerGameOver is set first so its clearing can be seen. Unpausing then resumes the clock
        // and turns that state off.
        Find<Animator>("Timer").SetBool("TimerGameOver", true);
        Enemies.pause = false;
        Engine.Frame();
        Assert.True(timer.t > t);
        Assert.False(Find<Animator>("Timer").GetBool("TimerGameOver"));
    }

    [Fact]
    public void DragToOrbit()
    {
        GameObject camera = OrbitCamera();
        Vector3 before = camera.transform.position;
        // OrbitCamera places the camera at height 5, but after its first frame it sits at 20.
        Assert.Equal(20f, before.y, 3);
        Drag(5, 0);
        // A drag of 5 turns the camera by 5 * 10 * Deg2Rad, about 0.87 degrees. It keeps the same
        // height and still faces the sphere at the origin.
        Assert.Equal(5 * 10 * Mathf.Deg2Rad, Turned(before, camera.transform.position), 3);
        Assert.Equal(20f, camera.transform.position.y, 3);
        Near(-camera.transform.position.normalized, camera.transform.forward);
    }

    [Fact]
    public void PinchZoom()
    {
        Program.LevelScene();
        Engine.Frame();
        Transform camera = Camera.main.transform;
        // The level camera starts 45 from the origin. Widening the pinch from 200 to 260 must
        // bring it 1.2 nearer.
        Assert.Equal(45f, camera.position.magnitude, 3);
        Pinch(TouchPhase.Began, 200);
        Pinch(TouchPhase.Moved, 260);
        Assert.Equal(45f - 1.2f, camera.position.magnitude, 3);
        Engine.Frame();
        Assert.Equal(camera.position.x, camera.GetComponent<rotCamera>().lastXposition);
        Assert.Equal(camera.position.z, camera.GetComponent<rotCamera>().lastZposition);
        // A second finger that lands after the first gives the baseline for the next move.
        Input.touches = new[] { new Touch { position = new Vector2(600, 360), phase = TouchPhase.Stationary },
                                new Touch { position = new Vector2(900, 360), phase = TouchPhase.Began } };
        Engine.Frame();
        // These fingers are 300 apart, so the move to 360 widens the pinch by 60 again and must
        // zoom exactly another 1.2.
        Pinch(TouchPhase.Moved, 360);
        Assert.Equal(45f - 2.4f, camera.position.magnitude, 3);
    }

    [Fact]
    public void DragToSpin()
    {
        Engine.NewScene("Spin");
        GameObject cube = Make("Cube", new Vector3(1, 2, 3), typeof(rotObj));
        // A horizontal drag of 20 turns the cube 1 degree about world up, and a vertical drag of
        // 20 turns it 1 degree about x. The cube's position never moves.
        Drag(20, 0);
        Near(new Vector3(-MathF.Sin(Mathf.Deg2Rad), 0, MathF.Cos(Mathf.Deg2Rad)), cube.transform.forward);
        // Resetting the rotation leaves the second check measuring the vertical drag alone.
        cube.transform.rotation = Quaternion.identity;
        Drag(0, 20);
        Near(new Vector3(0, -MathF.Sin(Mathf.Deg2Rad), MathF.Cos(Mathf.Deg2Rad)), cube.transform.forward);
        Near(new Vector3(1, 2, 3), cube.transform.position);
    }

    [Fact]
    public void PlanetGravity()
    {
        Program.LevelScene();
        GameObject body = Make("Body", new Vector3(10, 0, 0), typeof(GravityBody));
        Engine.Frame();
        // On its first frame the body's built-in gravity is off and it stands up pointing away
        // from the origin. It then moves inward along x with y unchanged, and the level's Crate
        // also drops below 30.
        Assert.False(body.GetComponent<Rigidbody>().useGravity);
        Near(new Vector3(1, 0, 0), body.transform.up);
        Frames(9);
        Assert.True(body.transform.position.x < 10f);
        Assert.Equal(0f, body.transform.position.y);
        Assert.True(Find<Transform>("Crate").position.y < 30f);
    }

    [Fact]
    public void TutorialDialogue()
    {
        Program.TutorialScene();
        Engine.Frame();
        // The tutorial scene starts with the canvas in its Tutorial state.
        Assert.True(Find<Animator>("Canvas").GetBool("Tutorial"));
        Tutorial tutorial = Program.canvas.GetComponent<Tutorial>();
        GameObject trigger = GameObject.Find("DialogueTrigger");
        trigger.GetComponent<DialogueTrigger>().TriggerDialogue();
        Engine.Frame();
        // Triggering the dialogue removes the trigger's component and deactivates the trigger.
        // Each later DisplayNextSentence moves on one sentence, and the continue button is gone
        // once the last sentence shows.
        Assert.Equal("Creatures walk the paths to your cabin.", tutorial.sentenceText.text);
        Assert.Null(trigger.GetComponent<DialogueTrigger>());
        Assert.False(trigger.activeSelf);
        tutorial.DisplayNextSentence();
        Engine.Frame();
        Assert.Equal("Tap one to kill it.", tutorial.sentenceText.text);
        Assert.NotNull(GameObject.Find("ContinueButton"));
        tutorial.DisplayNextSentence();
        Engine.Frame();
        Assert.Equal("Stay alive as long as you can.", tutorial.sentenceText.text);
        Assert.Null(GameObject.Find("ContinueButton"));
    }
}
