// Stand-in for HOTween's IHOTweenComponent and ABSTweenComponent (HOTween plug-in, not available here): what runs each frame.
namespace Holoville.HOTween {
	public interface IHOTweenComponent {
	}

	public abstract class ABSTweenComponent : IHOTweenComponent {
		internal bool killed;

		public void Play() {
			HOTween.Run(this);
		}

		internal abstract float Duration { get; }

		internal abstract UpdateType Update { get; }

		// Advances by dt; returns the time left over once finished, or a negative number while running.
		internal abstract float Step(float dt);

		// Drops the tweens of that target inside; returns how many.
		internal abstract int KillTarget(object target);

		internal abstract bool TargetGone { get; }
	}
}
