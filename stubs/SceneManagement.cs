// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): scenes are built by
// the code that the host registered under their names, loaded additively, and unloaded at once.
using System.Linq;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public class Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static int sceneCount => Engine.scenes.Count;
        public static Scene GetSceneAt(int index) => Engine.scenes[index];
        public static Scene GetActiveScene() => Engine.active;
        public static bool SetActiveScene(Scene scene) { Engine.active = scene; return true; }

        /// <summary>The scene is built and awake when this returns; its scripts start on the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
            Engine.Load(sceneName);
            return new AsyncOperation();
        }

        public static bool UnloadScene(string sceneName) => Engine.Unload(Engine.scenes.FirstOrDefault(s => s.name == sceneName));
        public static bool UnloadScene(Scene scene) => Engine.Unload(scene);
    }
}
