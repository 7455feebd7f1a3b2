// The start: does the host's part. Builds scene 0 from the game's classes in code, as its scene would hold
// them, on the stand-in engine of stubs/UnityEngine, and plays it from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        // float.TryParse in the wait command and the :0.00 formats in Status go by the current
        // culture; the invariant culture reads and writes a dot as the decimal point.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // The builder must be registered before LoadScene, which looks it up by build index, marks
        // every current scene object destroyed, empties the scene list and then calls it.
        SceneManager.scenes[0] = BuildScene;
        SceneManager.LoadScene(0);
        // Ends at the end of input, where ReadLine gives null, or on a line that reads quit once
        // trimmed.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            // Runs of spaces give no empty words, so a blank line yields an empty array,
            // FirstOrDefault gives null and the switch falls to the help text.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "jump":
                    Frame(jump: true);
                    break;
                case "click":
                    Frame(click: true);
                    break;
                // Only wait with exactly one number matches; wait 1.5 runs Math.Round(1.5 / 0.02)
                // = 75 frames, and any other wait line falls through to the help text.
                case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                    PlayerLoop.Run(seconds);
                    break;
                case "restart":
                    // Reloads through the first SceneLoader in the scene, then steps one frame so
                    // the rebuilt scene's behaviours get Start before Status reads them.
                    Object.FindObjectsOfType<SceneLoader>()[0].LoadScene(0);
                    PlayerLoop.Step();
                    break;
                default:
                    Console.WriteLine("commands: jump, click, wait SECONDS, restart, quit");
                    continue;
            }
            Console.WriteLine(Status());
        }
    }

    // One frame, with the Jump key or mouse button 0 down in it.
    public static void Frame(bool jump = false, bool click = false)
    {
        if (jump)
        {
            Input.axes["Jump"] = 1;
        }
        if (click)
        {
            Input.buttonsDown.Add(0);
        }
        PlayerLoop.Step();
        // Only the Jump axis is cleared here, so it is held for this one frame; Step itself
        // empties the set of mouse buttons at its end.
        Input.axes.Clear();
    }

    /// <summary>
    /// Every AddComponent sends Awake at once, before the fields below are set; Start only comes
    /// with the next PlayerLoop.Step, once the whole scene is wired.
    /// </summary>
    public static void BuildScene()
    {
        var gameOver = new GameObject("GameOverManager").AddComponent<GameOverManager>();
        new GameObject("GameController").AddComponent<GameController>().gameOverManager = gameOver;

        var player = Box("Player", "Player", -6, 0, 1, 2, false);
        var movement = player.AddComponent<PlayerMovement>();
        movement.thrust = 500;
        movement.runningSound = player.AddComponent<AudioSource>();
        movement.jumpSound = player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        // The player, 2 high, rests on this ground's top edge: the physics puts its centre at -2 +
        // (2 + 2) / 2 = 0.
        Box("Ground", "Ground", 0, -2, 40, 2, false);
        // The boundary has no Rigidbody2D, and the physics skips pairs where neither box has one,
        // so it only meets bodies such as the player and the scrolling copies.
        Box("Boundary", "Untagged", -14, 0, 2, 20, true).AddComponent<Boundary>();

        // A prefab stays out of the scene list, gets no messages and is never hit; only copies
        // made by Object.Instantiate play. This battery is also the second entry of each level's
        // obstacle list.
        var battery = Scrolling(Box("Battery", "Untagged", 12, 0.5f, 1, 1, true, true));
        battery.AddComponent<CollectableObject>().health = 30;
        var spawner = new GameObject("ObstacleManager").AddComponent<ObstacleManager>();
        spawner.timeFrame = 3;
        spawner.obstacleLevel = new[] { "Rock", "Spike" }.Select(name => new Obstacle
        {
            obstacles = new[] { Scrolling(Box(name, "Obstacle", 12, -0.5f, 1, 1, true, true)), battery }
        }).ToArray();

        var life = new GameObject("LifeManager") { tag = "LifeManager" };
        var lifeManager = life.AddComponent<LifeManager>();
        lifeManager.batteryStatus = life.AddComponent<Slider>();
        lifeManager.batteryColor = life.AddComponent<Image>();
        lifeManager.collectBatterySound = life.AddComponent<AudioSource>();
        var score = new GameObject("Score");
        score.AddComponent<ScoreManager>().scoreText = gameOver.scoreText = score.AddComponent<Text>();
        gameOver.endingScene = new GameObject("EndingPanel");
        gameOver.finalScore = gameOver.endingScene.AddComponent<Text>();

        var background = new GameObject("BackgroundManager").AddComponent<BackgroundManager>();
        background.levelSwapLimit = 2;
        background.swapBackground = new Sprite("swap", 20, 10);
        background.levelAssets = new[] { Assets(0), Assets(1) };
        var level = background.levelAssets[0];
        // Each sprite is 20 wide, so groups at x = 0 and x = 20 sit edge to edge.
        background.backgrounds = new[] { Group(0, level.middle1, level), Group(20, level.middle2, level) };
        background.background2Transform = (background.background2 = Layer("Background2", 0.5f, level.background2)).transform;
        background.background3Transform = (background.background3 = Layer("Background3", 0.25f, level.background3)).transform;
        // The far layer carries three renderers on one object, one for each of jauh1, jauh2 and
        // jauh3, and its ObjectMovement gets a fraction of 0.1.
        var far = Layer("Jauh", 0.1f, level.jauh1);
        far.GetComponent<ObjectMovement>().shouldContinueAfterEnd = true;
        background.jauhTransform = far.transform;
        background.jauh1 = new[] { far };
        background.jauh2 = new[] { Renderer(far.gameObject, level.jauh2) };
        background.jauh3 = new[] { Renderer(far.gameObject, level.jauh3) };
        new GameObject("SceneLoader").AddComponent<SceneLoader>();
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool trigger, bool prefab = false)
    {
        var box = new GameObject(name, prefab) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<Collider2D>();
        collider.size = new Vector3(width, height, 0);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Scrolling(GameObject prefab)
    {
        prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        prefab.AddComponent<ObjectMovement>();
        return prefab;
    }

    static LevelAsset Assets(int level)
    {
        // Gives each public field of LevelAsset its own 20 by 10 sprite named after the field and
        // the level, such as middle1-L0.
        var assets = new LevelAsset();
        foreach (var field in typeof(LevelAsset).GetFields())
        {
            field.SetValue(assets, new Sprite(field.Name + "-L" + level, 20, 10));
        }
        return assets;
    }

    static SpriteRenderer Renderer(GameObject owner, Sprite sprite)
    {
        var renderer = owner.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    static SpriteRenderer Layer(string name, float fraction, Sprite sprite, float x = 0)
    {
        var layer = new GameObject(name);
        layer.transform.position = new Vector3(x, 0, 0);
        layer.AddComponent<ObjectMovement>().fraction = fraction;
        return Renderer(layer, sprite);
    }

    static BackgroundGroup Group(float x, Sprite middle, LevelAsset level)
    {
        // The middle, front and background renderers share one object, so moving the group's
        // transform moves all three.
        var renderer = Layer("BackgroundGroup", 1, middle, x);
        return new BackgroundGroup
        {
            transform = renderer.transform,
            middle = renderer,
            front = Renderer(renderer.gameObject, level.front),
            background = Renderer(renderer.gameObject, level.background)
        };
    }

    /// <summary>
    /// Reads the first instance of each manager, and the [0] index throws if there is none. Any
    /// colour other than green or yellow prints as red.
    /// </summary>
    public static string Status()
    {
        var player = Object.FindObjectsOfType<PlayerMovement>()[0];
        var animator = player.GetComponent<Animator>();
        var life = Object.FindObjectsOfType<LifeManager>()[0];
        var colour = life.batteryColor.color;
        var gameOver = Object.FindObjectsOfType<GameOverManager>()[0];
        var groups = Object.FindObjectsOfType<BackgroundManager>()[0].backgrounds;
        return $"t={Time.realtimeSinceStartup:0.00} score={gameOver.scoreText.text} battery={life.batteryStatus.value} "
            + (colour == Color.green ? "green" : colour == Color.yellow ? "yellow" : "red")
            + $" level={GameController.CURRENT_LEVEL} y={player.transform.position.y:0.00}"
            + $" isJumping={animator.GetBool("isJumping")} dead={animator.GetBool("dead")}"
            + (gameOver.endingScene.activeSelf ? $" ending=shown final={gameOver.finalScore.text}" : " ending=hidden")
            + $" middle={groups[0].middle.sprite.name}|{groups[1].middle.sprite.name} objects:"
            + string.Concat(Spawned().Select(g => $" {g.name}@{g.transform.position.x:0.0}"));
    }

    // The live obstacles and batteries: what scrolls and can be hit.
    public static IEnumerable<GameObject> Spawned() =>
        Object.FindObjectsOfType<Collider2D>().Where(c => c.GetComponent<ObjectMovement>() != null).Select(c => c.gameObject);
}
