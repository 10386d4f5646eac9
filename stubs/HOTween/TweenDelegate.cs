// Stand-in for HOTween's callback types TweenDelegate and TweenEvent (HOTween plug-in, not available here).
namespace Holoville.HOTween.Core {
	public class TweenDelegate {
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	public class TweenEvent {
		public object[] parms { get; private set; }

		public TweenEvent(object[] p_parms) {
			parms = p_parms;
		}
	}
}
