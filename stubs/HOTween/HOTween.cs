// Stand-in for HOTween's HOTween entry class (HOTween plug-in, not available here): starts, advances (on Host.Frame) and kills tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween {
	public static class HOTween {
		private static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();

		static HOTween() {
			Host.Frame += Advance;
			Host.Resetting += running.Clear;
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms) {
			Tweener tweener = new Tweener(p_target, p_duration, p_parms);
			Run(tweener);
			return tweener;
		}

		public static int Kill(object p_target) {
			int count = 0;
			foreach (ABSTweenComponent item in running.ToArray()) {
				int n = item.KillTarget(p_target);
				count += n;
				if (n > 0 && item is Tweener) {
					running.Remove(item);
				}
			}
			return count;
		}

		internal static void Run(ABSTweenComponent item) {
			if (!running.Contains(item)) {
				running.Add(item);
			}
		}

		internal static void Remove(ABSTweenComponent item) {
			running.Remove(item);
		}

		private static void Advance() {
			foreach (ABSTweenComponent item in running.ToArray()) {
				if (!item.killed && !item.TargetGone) {
					float dt = item.Update == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
					try {
						if (item.Step(dt) < 0f && !item.TargetGone) {
							continue;
						}
					} catch (Exception e) {
						Debug.LogError("HOTween: tween dropped: " + e);
					}
				}
				running.Remove(item);
			}
		}
	}
}
