// Stand-in for Unity's scene management (UnityEngine.SceneManagement): LoadScene asks Engine to
// load the host's scene of that name at the end of the frame; sceneLoaded follows.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        internal static void Clear() => sceneLoaded = null;
    }
}
