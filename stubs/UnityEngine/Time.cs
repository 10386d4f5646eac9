// Stand-in for UnityEngine's Time (Unity engine, not available here): frame times kept by the host's frame loop; deltaTime follows timeScale.
namespace UnityEngine {
	public static class Time {
		static float scale = 1f;
		internal static float fixedTime;
		internal static int frameCount;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset() {
			scale = 1f;
			fixedTime = 0f;
			frameCount = 0;
			deltaTime = unscaledDeltaTime = time = 0f;
		}
	}
}
