// Stand-in for Unity's scene loading: the host builds each scene in code.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    // The host's hook that builds a scene by name.
    public static Action<string> buildScene;
    static string activeScene;

    // Drops every object not kept by DontDestroyOnLoad and has the host build the scene.
    public static void LoadScene(string sceneName)
    {
        Console.WriteLine("Scene: " + sceneName);
        Engine.roots.RemoveAll(g => !Engine.kept.Contains(g));
        activeScene = sceneName;
        buildScene(sceneName);
    }

    public static Scene GetActiveScene() { return new Scene { name = activeScene }; }
}
