using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part: the build list, each scene built when it loads (wired as the Inspector
// would), objects placed and the contacts that physics would report to the player.
public static class Scenes
{
    public static void Register()
    {
        SceneManager.buildScenes = new[] { "Intro", "Level" };
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene)
    {
        var gm = Make("GameManager", "GameManager", 0, 0, 0, 0).AddComponent<GameManager>();
        if (scene.name == "Intro")
        {
            var preview = Make("Dialogue", "Dialogue", 0, 0, 0, 0).AddComponent<DialoguePreview>();
            preview.t = new GameObject("Briefing").AddComponent<Text>();
            preview.t.text = "Agent, the plans lie past the guard's beat. Keep out of his sight, use the ladder and the wall, and reach the exit.";
            preview.cps = 25;
            preview.playBtn = new GameObject("Play");
            return;
        }
        gm.mainCamera = new GameObject("Main Camera");
        gm.introCamera = new GameObject("Intro Camera");
        gm.winCamera = new GameObject("Win Camera");
        gm.failedCamera = new GameObject("Failed Camera").AddComponent<CinemachineVirtualCamera>();
        gm.failedScreen = new GameObject("Failed Screen");
        gm.failedScreen.SetActive(false);
        gm.winScreen = new GameObject("Win Screen");
        gm.winScreen.SetActive(false);
        Make("Ground", "Ground", 0, -0.5f, 60, 1);
        Make("Player", "Player", 0, 1, 1, 2).AddComponent<Player>().gridLayout = new GameObject("Grid").AddComponent<GridLayout>();
        Make("Ladder", "Ladder", 5.5f, 2, 1, 4);
        Make("Wall", "Wall", 19, 1.5f, 1, 3);
        var guard = Make("Guard", "Enemy", 14, 0.5f, 1, 1).AddComponent<Enemy>();
        guard.waypoints = new[] { Make("Waypoint", "Untagged", 12, 0.5f, 0, 0).transform, Make("Waypoint", "Untagged", 16, 0.5f, 0, 0).transform };
        guard.offset = new Vector2(0, 1);
        Make("Exit", "Finish", 23, 1, 1, 2);
    }

    // An object at (x, y), with a box collider where it has a size.
    static GameObject Make(string name, string tag, float x, float y, float width, float height)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector2(x, y);
        if (width > 0)
        {
            gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        return gameObject;
    }

    public static T Find<T>(string tag) => GameObject.FindWithTag(tag).GetComponent<T>();

    public static void Place(string tag, float x, float y) => GameObject.FindWithTag(tag).transform.position = new Vector2(x, y);

    // A trigger or collision message about the object with that tag, sent to the player.
    public static void Touch(string message, string tag)
    {
        var other = GameObject.FindWithTag(tag).GetComponent<Collider2D>();
        GameObject.FindWithTag("Player").SendMessage(message, message.StartsWith("OnCollision") ? new Collision2D(other) : other);
    }
}
