// Stand-in for Unity (UnityEngine.SceneManagement): scenes by build index, built by the host's registered builders
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		internal static void RaiseLoaded (Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
		public static Scene GetActiveScene () => new Scene { buildIndex = Host.scene };
		// at once from the host, at the end of the frame from game code
		public static void LoadScene (int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
	}
}
