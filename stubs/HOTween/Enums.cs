// Stand-in for HOTween's LoopType and UpdateType enums (HOTween plug-in, not available here); the Plugins namespace exists but is empty, as imported.
namespace Holoville.HOTween {
	/// <summary>
	/// HOTween's Restart and Incremental loop types are absent here.
	/// </summary>
	public enum LoopType { Yoyo, YoyoInverse }

	public enum UpdateType { Update, TimeScaleIndependentUpdate }
}

namespace Holoville.HOTween.Plugins {
}
