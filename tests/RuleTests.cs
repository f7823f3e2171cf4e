/*
 * Checks the edge cases the jobs rest on: each speed limit from both sides, each way a creature is
 * stopped, waves wrapping round, touches that must not kill, a refused sign-in, each zoom limit
 * and orbiting by mouse. As in JobTests, each test builds its own scene on the state GameTest
 * resets and moves time only with Engine.Frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Program;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SpeedTiersChangeOnBothSidesOfEachLimit()
    {
        Enemies first = LevelWithWalker<Enemies>().GetComponent<Enemies>();
        Enemy2 second = Make("Second", new Vector3(0, 0, -15), typeof(Enemy2), typeof(Animator)).GetComponent<Enemy2>();
        Timer timer = Program.canvas.GetComponent<Timer>();
        var seen = new List<(float, float)>();
        // Each time lies half a second on either side of 20, 40 and 60, so each speed change is
        // seen to happen at its limit and not before.
        foreach (float t in new[] { 19.5f, 20.5f, 39.5f, 40.5f, 59.5f, 60.5f })
        {
            timer.t = t;
            Engine.Frame();
            seen.Add((first.speed, second.speed));
        }
        // Enemies go from 3 to 5 at 20 and from 5 to 6 at 60. Enemy2 goes from 2 to 4 at 40.
        Assert.Equal(new List<(float, float)> { (3, 2), (5, 2), (5, 2), (5, 4), (5, 4), (6, 4) }, seen);
    }

    [Fact]
    public void CreaturesStandStillWhilePausedOverOrDead()
    {
        GameObject walker = LevelWithWalker<Enemies>();
        Animator animator = walker.GetComponent<Animator>();
        Engine.Frame();
        foreach (Action stop in new Action[] { () => Enemies.pause = true, () => Enemies.gameOver = true, () => animator.SetBool("Death", true) })
        {
            // Each stop is tested alone. The flags and Death are cleared before each one is
            // applied, so the frozen position can only come from that stop.
            Enemies.pause = Enemies.gameOver = false;
            animator.SetBool("Death", false);
            stop();
            Vector3 at = walker.transform.position;
            Frames(5);
            Assert.Equal(at, walker.transform.position);
        }
        Program.TutorialScene();
        Engine.Frame();
        // The tutorial creature is stopped by its own TutorialEnemy.pause flag.
        TutorialEnemy.pause = true;
        Vector3 tutorialAt = Find<Transform>("TutorialZombie").position;
        Frames(5);
        Assert.Equal(tutorialAt, Find<Transform>("TutorialZombie").position);
    }

    [Fact]
    public void WaveAfterTheLastWrapsToTheFirst()
    {
        Engine.NewScene("Waves");
        var spawner = Make("SpawnPoint", Vector3.zero, typeof(SpawnPoint), typeof(AudioSource)).GetComponent<SpawnPoint>();
        // Each wave has one creature and the gap between waves is one second. Destroying each
        // creature as soon as it is seen lets the next wave come, and the third name shows the
        // spawner going back to A after B.
        spawner.timeBetweenWaves = 1;
        spawner.waves = new[] { "A", "B" }.Select(name =>
        {
            GameObject enemy = Engine.Prefab(Make(name, Vector3.zero, typeof(EnemyClone), typeof(Animator)));
            enemy.tag = "Enemy";
            return new SpawnPoint.Wave { name = name, enemy = enemy.transform, count = 1, rate = 10 };
        }).ToArray();
        var names = new List<string>();
        // The 30 s bound stops the loop if the waves stall.
        while (names.Count < 3 && Time.time < 30)
        {
            Engine.Frame();
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                names.Add(enemy.name);
                UnityEngine.Object.Destroy(enemy);
            }
        }
        Assert.Equal(new[] { "A(Clone)", "B(Clone)", "A(Clone)" }, names);
    }

    [Fact]
    public void TouchThatMissesOrDoesNotBeginKillsNone()
    {
        Program.LevelScene();
        while (GameObject.FindGameObjectWithTag("Enemy") == null) Engine.Frame();
        GameObject creature = GameObject.FindGameObjectWithTag("Enemy");
        // A touch at the screen corner misses. A touch right on the creature that is only moving
        // does not kill it either; as TapToKill shows, a tap that begins on a creature kills it.
        Input.touches = new[] { new Touch { position = new Vector2(0, 0), phase = TouchPhase.Began } };
        Engine.Frame();
        Vector3 pixel = Camera.main.WorldToScreenPoint(creature.transform.position);
        Input.touches = new[] { new Touch { position = new Vector2(pixel.x, pixel.y), phase = TouchPhase.Moved } };
        Engine.Frame();
        Assert.False(creature.GetComponent<Animator>().GetBool("Death"));
    }

    [Fact]
    public void RefusedSignInHidesTheMenuAndKeepsTheBestTimeLocal()
    {
        // connectedMenu is forced on so that the frame can be seen hiding it. With sign-in
        // refused, the leaderboard is not shown and no score or save is sent, yet the best time is
        // still kept in PlayerPrefs.
        PlayGamesPlatform.RefuseSignIn = true;
        Program.MenuScene();
        Program.connectedMenu.SetActive(true);
        Engine.Frame();
        Assert.False(Program.connectedMenu.activeSelf);
        Program.playGames.GetComponent<GooglePlayGameServicesInitial>().ShowLeaderboardsUI();
        Assert.DoesNotContain("[leaderboard]", seen.ToString());
        Program.LevelScene();
        Frames(50);
        var platform = (PlayGamesPlatform)Social.Active;
        Assert.Empty(platform.scores);
        Assert.Empty(platform.SavedGame.saves);
        Assert.True(PlayerPrefs.GetFloat("Level") > 0);
    }

    [Fact]
    public void ZoomIsPutBackOnEachLimit()
    {
        Program.LevelScene();
        Engine.Frame();
        Transform camera = Camera.main.transform;
        // Distances of 15 and 50 are put back to 20 and 45 on the next frame, so the zoom stays
        // between 20 and 45.
        camera.position = camera.position.normalized * 15;
        Engine.Frame();
        Assert.Equal(20f, camera.position.magnitude, 3);
        camera.position = camera.position.normalized * 50;
        Engine.Frame();
        Assert.Equal(45f, camera.position.magnitude, 3);
    }

    [Fact]
    public void MouseAxesOrbitWhenNoFingerIsDown()
    {
        GameObject camera = OrbitCamera();
        Vector3 before = camera.transform.position;
        // With no finger down, a Mouse X of 3 turns the camera like a drag of 3: 3 * 10 * Deg2Rad,
        // about 0.52 degrees.
        Input.axes["Mouse X"] = 3;
        Engine.Frame();
        Assert.Equal(3 * 10 * Mathf.Deg2Rad, Turned(before, camera.transform.position), 3);
    }
}
