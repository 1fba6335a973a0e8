// Stands in for UnityEngine.SceneManagement.SceneManager: scenes from Resources/Scenes/<name>.json, loaded at once.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Roots not kept by DontDestroyOnLoad go now (OnDestroy runs); the new roots Awake inside the call and Start next frame.
		public static void LoadScene(string sceneName)
		{
			Player.Unload();
			Loader.Scene(sceneName);
		}
	}
}
