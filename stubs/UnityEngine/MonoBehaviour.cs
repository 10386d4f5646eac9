// Stand-in for UnityEngine's MonoBehaviour, Coroutine and WaitForSeconds (Unity engine, not available here): Invoke by name and coroutines run by the host's frame loop.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Host.AddInvoke(this, methodName, time);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartRoutine(this, routine);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float time;
		internal bool done;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
