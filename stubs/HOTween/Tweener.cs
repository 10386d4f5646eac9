// Stand-in for HOTween's Tweener (HOTween plug-in, not available here): tweens named fields/properties of one target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween {
	public class Tweener : ABSTweenComponent {
		internal readonly object target;
		private readonly float duration;
		private readonly TweenParms parms;
		private readonly List<MemberInfo> members = new List<MemberInfo>();
		private readonly List<object> starts = new List<object>();
		private float delayLeft;
		private float elapsed;
		private bool started;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms) {
			target = p_target;
			duration = p_duration;
			parms = p_parms;
			delayLeft = p_parms.delay;
		}

		internal override float Duration {
			get { return parms.delay + (parms.loops < 0 ? float.PositiveInfinity : duration * Math.Max(1, parms.loops)); }
		}

		internal override UpdateType Update {
			get { return parms.updateType; }
		}

		internal override bool TargetGone {
			get { UnityEngine.Object o = target as UnityEngine.Object; return target == null || (o is not null && o == null); }
		}

		internal override int KillTarget(object t) {
			if (!ReferenceEquals(t, target)) {
				return 0;
			}
			killed = true;
			return 1;
		}

		internal override float Step(float dt) {
			if (delayLeft > 0f) {
				delayLeft -= dt;
				if (delayLeft > 0f) {
					return -1f;
				}
				dt = -delayLeft;
			}
			if (!started) {
				started = true;
				Start();
				if (parms.onPlay != null) parms.onPlay();
				if (killed || TargetGone) {
					return -1f;
				}
			}
			elapsed += dt;
			int loops = parms.loops == 0 ? 1 : parms.loops;
			if (loops > 0 && (duration <= 0f || elapsed >= duration * loops)) {
				Apply(loops - 1, 1f);
				if (parms.onComplete != null) parms.onComplete();
				if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent(parms.onCompleteParms));
				return duration <= 0f ? elapsed : elapsed - duration * loops;
			}
			if (duration > 0f) {
				int loop = (int)(elapsed / duration);
				Apply(loop, elapsed / duration - loop);
			}
			return -1f;
		}

		private void Start() {
			Type type = target.GetType();
			foreach (KeyValuePair<string, object> prop in parms.props) {
				PropertyInfo property = type.GetProperty(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				MemberInfo member = property != null && property.CanRead && property.CanWrite ? property : type.GetField(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				if (member == null) {
					Debug.LogError("HOTween: " + type.Name + " has no public read/write member " + prop.Key);
				}
				members.Add(member);
				starts.Add(member == null ? null : Get(member));
			}
		}

		/// <summary>
		/// Every tween in this stub eases with this quadratic ease-out, which is HOTween's default
		/// ease; the stub has no other ease to choose from.
		/// </summary>
		private static float Ease(float t) {
			return t * (2f - t);
		}

		private void Apply(int loop, float u) {
			float p = Ease(u);
			if (loop % 2 == 1) {
				p = parms.loopType == LoopType.YoyoInverse ? 1f - Ease(u) : Ease(1f - u);
			}
			for (int i = 0; i < members.Count; i++) {
				if (members[i] != null) {
					Set(members[i], Lerp(starts[i], parms.props[i].Value, p));
				}
			}
		}

		private static object Lerp(object a, object b, float p) {
			if (a is float fa) {
				return fa + (Convert.ToSingle(b) - fa) * p;
			}
			if (a is int ia) {
				return (int)Math.Round(ia + (Convert.ToSingle(b) - ia) * p);
			}
			if (a is Vector3 va) {
				Vector3 vb = (Vector3)b;
				return new Vector3(va.x + (vb.x - va.x) * p, va.y + (vb.y - va.y) * p, va.z + (vb.z - va.z) * p);
			}
			if (a is Color ca) {
				return Color.Lerp(ca, (Color)b, p);
			}
			if (a is Quaternion qa) {
				return Quaternion.Lerp(qa, (Quaternion)b, p);
			}
			// A value of any other type only switches to the end value when p reaches 1. HOTween
			// instead interpolates further types, such as Vector2 and Rect, through its plug-ins.
			return p < 1f ? a : b;
		}

		private object Get(MemberInfo member) {
			PropertyInfo property = member as PropertyInfo;
			return property != null ? property.GetValue(target) : ((FieldInfo)member).GetValue(target);
		}

		private void Set(MemberInfo member, object value) {
			PropertyInfo property = member as PropertyInfo;
			if (property != null) {
				property.SetValue(target, value);
			} else {
				((FieldInfo)member).SetValue(target, value);
			}
		}
	}
}
