// Stand-in for Unity's scene manager; the host builds a scene's objects on sceneLoaded.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
    public int buildIndex;
}

public static class SceneManager
{
    // Stand-in only: scene names in build order.
    public static string[] buildScenes = new string[0];
    static Scene activeScene;

    public static event Action<Scene> sceneLoaded;

    public static Scene GetActiveScene() => activeScene;

    public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(buildScenes, sceneName));

    public static void LoadScene(int sceneBuildIndex)
    {
        GameObject.scene.Clear();
        activeScene = new Scene { name = buildScenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
        sceneLoaded?.Invoke(activeScene);
    }
}
