// Stand-in for UnityEngine's Mathf and Random (Unity engine, not available here): the float helpers the scripts call, and a seeded random source.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length) {
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}
	}

	public static class Random {
		/// <summary>
		/// The fixed seed gives the same numbers on every run; Unity seeds its generator anew at
		/// each start.
		/// </summary>
		static System.Random rng = new System.Random(12345);

		internal static void Reseed() {
			rng = new System.Random(12345);
		}

		// Inclusive of max, as Unity's float Range.
		public static float Range(float min, float max) {
			return min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
		}

		// Exclusive of max, as Unity's int Range.
		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}
	}
}
