// Stand-in for UnityEngine's Application, AsyncOperation and Resources (Unity engine, not available here): scene loads through the host, prefabs from the host's registry.
using System;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, Android = 11
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		// The value a phone build has.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name) {
			Host.QueueLoad(name, false, false);
		}

		public static void LoadLevelAdditive(string name) {
			Host.QueueLoad(name, true, false);
		}

		public static AsyncOperation LoadLevelAsync(string levelName) {
			return Host.QueueLoad(levelName, false, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			return Host.QueueLoad(levelName, true, true);
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit() {
			Host.quitRequested = true;
		}
	}

	public class AsyncOperation {
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Resources {
		public static Object Load(string path) {
			return Host.LoadResource(path);
		}
	}
}
