// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation): scenes are the
// builders the player registers with Engine.RegisterScene.
namespace UnityEngine
{
    public class AsyncOperation
    {
        /// <summary>Stops at 0.9 until allowSceneActivation, as in Unity.</summary>
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
