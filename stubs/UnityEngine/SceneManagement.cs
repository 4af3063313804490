// Stand-in for Unity's scene loading: a scene is switched at the end of the frame to one the host registered.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return Engine.loading = new AsyncOperation();
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool allowSceneActivation;
		public bool isDone { get; internal set; }
	}
}
