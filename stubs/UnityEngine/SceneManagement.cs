// Stand-in for UnityEngine.SceneManagement: LoadScene takes effect at the end of the frame, when every object not
// marked DontDestroyOnLoad is destroyed and the scene is built again by the builder the host registered.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Headless.ActiveSceneName }; }

		public static void LoadScene(string sceneName) { Headless.RequestSceneLoad(sceneName); }
	}
}
