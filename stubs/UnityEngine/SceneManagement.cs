// Stand-in for Unity's UnityEngine.SceneManagement: scenes in the host's build order, loaded at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;

        internal Scene(string name, int buildIndex, int handle)
        {
            this.name = name;
            this.buildIndex = buildIndex;
            this.handle = handle;
        }

        public string name { get; private set; }
        public int buildIndex { get; private set; }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Host.activeScene;
        }

        /// <summary>
        /// The loaded scene of that name, else an invalid scene.
        /// </summary>
        public static Scene GetSceneByName(string name)
        {
            // Only the active scene is checked here, unlike Unity, which searches every loaded
            // scene, so a scene loaded additively gives the invalid default.
            return Host.activeScene.name == name ? Host.activeScene : default(Scene);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Host.SceneIndex(sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());
        }

        static void LoadScene(int index, string asked)
        {
            if (!Host.RequestLoad(index))
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings.");
            }
        }
    }
}
