// Stands in for Unity's scene loading: scenes are built by builders the host registers under their names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();

		public static string activeSceneName { get; internal set; }

		// Host API: the builder creates the scene's objects when the scene loads.
		public static void Register(string sceneName, Action builder) { s_Builders[sceneName] = builder; }

		// Finishes on a later frame: objects not kept with DontDestroyOnLoad go, then the builder runs.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Player.QueueScene(() =>
			{
				Player.UnloadScene();
				activeSceneName = sceneName;
				Console.WriteLine("[Scene] " + sceneName);
				s_Builders[sceneName]();
				op.isDone = true;
			});
			return op;
		}
	}
}
