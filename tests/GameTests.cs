/*
 * Drives scene 0 of the example through Program.Frame and PlayerLoop on the stubbed UnityEngine
 * and checks what the game's scripts do over timed frames. xUnit makes a new GameTests for each
 * test, so the constructor resets GameController's statics and reloads the scene before every one.
 * Find, NoSpawns and RunDodging are the shared helpers, and the expected numbers are built on one
 * second being 50 frames of PlayerLoop.frameTime = 0.02.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Program;

// The scripts and the stand-in keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays scene 0 as example/ builds it, from LoadScene(0) with the statics set back.
public class GameTests
{
    public GameTests()
    {
        // A reload leaves statics as they were, so the level and the running state are set back by
        // hand.
        GameController.CURRENT_LEVEL = 0;
        GameController.setGameStart();
        SceneManager.scenes[0] = Program.BuildScene;
        SceneManager.LoadScene(0);
    }

    static T Find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];

    // Plays as a player would: jumps each obstacle that comes close.
    static void RunDodging(float seconds, Action eachFrame)
    {
        var player = Find<PlayerMovement>().transform;
        for (int i = (int)(seconds / PlayerLoop.frameTime); i > 0; i--)
        {
            // Jumps in any frame in which an obstacle is more than 2 and less than 4 units ahead
            // of the player, who stands at x = -6.
            Frame(Spawned().Any(g => g.CompareTag("Obstacle") && g.transform.position.x - player.position.x is > 2 and < 4));
            eachFrame();
        }
    }

    static ObstacleManager NoSpawns()
    {
        var spawner = Find<ObstacleManager>();
        // The spawner stops getting messages and its coroutines are dropped at the next step, but
        // its prefab lists stay readable from the returned object.
        Object.Destroy(spawner.gameObject);
        return spawner;
    }

    [Fact]
    public void ScrollingStopsAtGameOverExceptFlaggedLayers()
    {
        var background = Find<BackgroundManager>();
        PlayerLoop.Run(1);
        GameController.setGameStop();
        PlayerLoop.Run(1);
        // The group at x = 20 moved 50 frames at 0.085 a frame and then stopped, while the far
        // layer, flagged to go on, moved all 100 frames at 0.085 times its fraction 0.1.
        Assert.Equal(20 - 50 * 0.085f, background.backgrounds[1].getPosition().x, 3);
        Assert.Equal(-100 * 0.085f * 0.1f, background.jauhTransform.position.x, 3);
    }

    [Fact]
    public void JumpOnlyFromGroundAndLandingRunsAgain()
    {
        var player = Find<PlayerMovement>();
        var animator = player.GetComponent<Animator>();
        var body = player.GetComponent<Rigidbody2D>();
        Frame(jump: true);
        Assert.True(animator.GetBool("isJumping") && player.jumpSound.isPlaying && !player.runningSound.isPlaying);
        PlayerLoop.Run(0.3f);
        float rising = body.velocity.y;
        // The assertion asks for a velocity below the one before the click, so a click in mid-air
        // may not push the player up.
        Frame(click: true);
        Assert.True(player.transform.position.y > 1 && body.velocity.y < rising);
        PlayerLoop.Run(2);
        Assert.False(animator.GetBool("isJumping"));
        Assert.True(player.runningSound.isPlaying);
        Input.buttonsDown.Add(0);
        // A step without physics runs no FixedUpdate and leaves the clock, so upward velocity here
        // can only come from the click handled in Update.
        PlayerLoop.Step(false);
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void ObstacleReachingPlayerStopsGame()
    {
        Object.Instantiate(NoSpawns().obstacleLevel[0].obstacles[0]);
        // 250 frames, enough for the copy at x = 12 to scroll to the player.
        PlayerLoop.Run(5);
        var player = Find<PlayerMovement>();
        Assert.True(player.GetComponent<Animator>().GetBool("dead"));
        Assert.Equal(5, player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(GameController.IS_GAME_RUNNING);
    }

    [Fact]
    public void SpawnerTakesCurrentLevelListAtGapsUntilGameStops()
    {
        GameController.CURRENT_LEVEL = 1;
        var prefabs = Find<ObstacleManager>().obstacleLevel[1].obstacles.Select(o => o.name);
        var seen = new HashSet<GameObject>();
        var times = new List<float>();
        Action record = () =>
        {
            foreach (var spawned in Spawned().Where(seen.Add).ToList())
            {
                Assert.Contains(spawned.name, prefabs);
                times.Add(Time.realtimeSinceStartup);
            }
        };
        RunDodging(20, record);
        Assert.True(times.Count >= 4);
        // No gap may be shorter than timeFrame = 3 from BuildScene, less a little for float
        // rounding.
        Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 2.999f, 6.05f));
        GameController.setGameStop();
        int count = times.Count;
        RunDodging(10, record);
        Assert.Equal(count, times.Count);
    }

    [Fact]
    public void BatteryDrainsThreeASecondUntilEmptyStopsGame()
    {
        NoSpawns();
        var life = Find<LifeManager>();
        // Rows are cumulative: each runs that many more seconds, then checks value and colour,
        // bracketing the change from green to yellow between 52 and 49 and from yellow to red
        // between 22 and 19.
        foreach (var (seconds, value, colour) in new[] { (15.5f, 52, Color.green), (1, 49, Color.yellow), (9, 22, Color.yellow), (1, 19, Color.red), (7, 0, Color.red) })
        {
            PlayerLoop.Run(seconds);
            Assert.Equal((value, colour), (life.batteryStatus.value, life.batteryColor.color));
        }
        Assert.False(GameController.IS_GAME_RUNNING);
    }

    [Fact]
    public void BatteryPickupAddsHealthUpToFullAndIsRemoved()
    {
        var battery = NoSpawns().obstacleLevel[0].obstacles[1];
        var life = Find<LifeManager>();
        PlayerLoop.Run(0.5f);
        Object.Instantiate(battery);
        PlayerLoop.Run(4);
        // The copy at x = 12 has not reached the player yet; on the next frame it does, and 85 +
        // 30 = 115 is held to 100.
        Assert.Equal(85, life.batteryStatus.value);
        Frame();
        Assert.Empty(Spawned());
        Assert.Equal(100, life.batteryStatus.value);
        Assert.True(life.collectBatterySound.isPlaying);
    }

    [Fact]
    public void ScoreCountsFramesAndEndingShowsItFrozenAtGameOver()
    {
        var gameOver = Find<GameOverManager>();
        PlayerLoop.Run(1);
        Assert.False(gameOver.endingScene.activeSelf);
        GameController.setGameStop();
        PlayerLoop.Run(1);
        Assert.Equal("50m", gameOver.scoreText.text);
        Assert.Equal("50m", gameOver.finalScore.text);
        Assert.True(gameOver.endingScene.activeSelf);
    }

    [Fact]
    public void RestartBuildsSceneAgainRunning()
    {
        PlayerLoop.Run(2);
        GameController.setGameStop();
        GameController.upgradeLevel();
        Frame();
        Find<SceneLoader>().LoadScene(0);
        Frame();
        Assert.True(GameController.IS_GAME_RUNNING);
        Assert.Equal(0, GameController.CURRENT_LEVEL);
        Assert.Equal("1m", Find<ScoreManager>().scoreText.text);
        Assert.Equal(97, Find<LifeManager>().batteryStatus.value);
        Assert.False(Find<GameOverManager>().endingScene.activeSelf);
    }

    [Fact]
    public void BoundaryDestroysObstaclesAndBatteries()
    {
        foreach (var prefab in NoSpawns().obstacleLevel[0].obstacles)
        {
            // Both copies are put at the boundary's own x, so they touch it in the next physics
            // step.
            Object.Instantiate(prefab).transform.position = new Vector3(-14, 0, 0);
        }
        Frame();
        Assert.Empty(Spawned());
    }

    [Fact]
    public void BackgroundPlacesOtherGroupPastFrontAtMostEveryTwoSeconds()
    {
        NoSpawns();
        var background = Find<BackgroundManager>();
        // Negative means group 0 lies behind group 1: after 4.6 s it is 20 behind, and 0.2 s later
        // it has been placed 20 ahead.
        Func<float> offset = () => background.backgrounds[0].getPosition().x - background.backgrounds[1].getPosition().x;
        PlayerLoop.Run(4.6f);
        Assert.Equal(-20, offset(), 3);
        PlayerLoop.Run(0.2f);
        Assert.Equal(20, offset(), 3);
        background.endPosition = 100;
        PlayerLoop.Run(1.9f);
        Assert.Equal(20, offset(), 3);
        PlayerLoop.Run(0.2f);
        Assert.Equal(-20, offset(), 3);
    }

    [Fact]
    public void LevelChangesAfterSwapLimitLaps()
    {
        var background = Find<BackgroundManager>();
        var middles = background.backgrounds.Select(g => g.middle.sprite.name).ToList();
        RunDodging(30, () =>
        {
            // Takes a middle sprite name that differs from the last two recorded, when exactly one
            // group shows such a name; SingleOrDefault throws if both do.
            var sprite = background.backgrounds.Select(g => g.middle.sprite.name).SingleOrDefault(name => name != middles[^1] && name != middles[^2]);
            if (sprite != null)
            {
                middles.Add(sprite);
            }
            if (sprite == "middle1-L1")
            {
                Assert.Equal(1, GameController.CURRENT_LEVEL);
                Assert.All(new[] { background.background2, background.background3, background.jauh3[0] }, r => Assert.EndsWith("-L1", r.sprite.name));
                Assert.InRange(background.background2Transform.position.x, -0.1f, 0);
            }
        });
        // With levelSwapLimit = 2, three level-0 middles pass before the swap sprite, then the
        // level-1 ones.
        Assert.Equal(new[] { "middle1-L0", "middle2-L0", "middle3-L0", "swap", "middle1-L1", "middle2-L1" }, middles);
    }
}
