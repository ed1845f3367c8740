// Engine stand-in: UnityEngine.SceneManagement (scenes are built by the host's registered builders).
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        string m_Name;
        int m_BuildIndex;
        internal Scene(string name, int buildIndex) { m_Name = name; m_BuildIndex = buildIndex; }
        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Name == null ? -1 : m_BuildIndex; } }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Internal_RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
        internal static void Internal_Reset() { sceneLoaded = null; }

        public static Scene GetActiveScene() { return Engine.s_ActiveScene; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var s in Engine.s_Scenes)
                if (s.Value.Key == sceneBuildIndex) { Engine.LoadScene(s.Key); return; }
            Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
        }
    }
}
