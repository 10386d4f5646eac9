// Stand-in for HOTween's Sequence (HOTween plug-in, not available here): appended tweens run one after another once played.
using System.Collections.Generic;

namespace Holoville.HOTween {
	public class Sequence : ABSTweenComponent {
		private readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();

		public float Append(IHOTweenComponent p_twMember) {
			ABSTweenComponent item = (ABSTweenComponent)p_twMember;
			HOTween.Remove(item);
			items.Add(item);
			return Duration;
		}

		internal override float Duration {
			get {
				float sum = 0f;
				foreach (ABSTweenComponent item in items) {
					sum += item.Duration;
				}
				return sum;
			}
		}

		internal override UpdateType Update {
			get { return UpdateType.Update; }
		}

		internal override bool TargetGone {
			get { return false; }
		}

		internal override int KillTarget(object target) {
			int count = 0;
			foreach (ABSTweenComponent item in items) {
				count += item.KillTarget(target);
			}
			return count;
		}

		/// <summary>
		/// Finished and killed tweens are removed from the list here, so once a sequence has played
		/// it cannot run again. HOTween's own sequences can be restarted and rewound.
		/// </summary>
		internal override float Step(float dt) {
			while (items.Count > 0) {
				ABSTweenComponent item = items[0];
				if (item.killed || item.TargetGone) {
					items.RemoveAt(0);
					continue;
				}
				float left = item.Step(dt);
				if (left < 0f) {
					return -1f;
				}
				items.Remove(item);
				dt = left;
			}
			return dt;
		}
	}
}
