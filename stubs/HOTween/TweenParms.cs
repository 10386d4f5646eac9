// Stand-in for HOTween's TweenParms (HOTween plug-in, not available here): the chained settings of one tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween {
	public class TweenParms {
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal UpdateType updateType;
		internal TweenDelegate.TweenCallback onPlay;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		public TweenParms Prop(string p_propName, object p_endVal) {
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Delay(float p_delay) {
			delay = p_delay;
			return this;
		}

		public TweenParms Loops(int p_loops, LoopType p_loopType) {
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms UpdateType(UpdateType p_updateType) {
			updateType = p_updateType;
			return this;
		}

		public TweenParms OnPlay(TweenDelegate.TweenCallback p_function) {
			onPlay = p_function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) {
			onComplete = p_function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms) {
			onCompleteWParms = p_function;
			onCompleteParms = p_funcParms;
			return this;
		}
	}
}
