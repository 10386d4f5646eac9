// Stand-in for UnityEngine's Input, Touch, TouchPhase, KeyCode and Screen (Unity engine, not available here): input state set by the host; no touches.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Space = 32, A = 97, D = 100, R = 114, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, whatever the window; Unity reports the real screen
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Input {
		internal static Vector3 tilt, mouse;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNext = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDownNext, mouseUpNext, mouseDown, mouseUp;

		public static Vector3 acceleration { get { return tilt; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return 0; } }

		// No stick, wheel or keyboard axis on a phone.
		public static float GetAxis(string axisName) {
			// Any axis name gives 0 here, even one that is not set up; Unity throws an
			// ArgumentException for an undefined axis.
			return 0f;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked in this stub, so buttons 1 and 2 always read false; Unity
		/// reports those buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static Touch GetTouch(int index) {
			return new Touch();
		}

		internal static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) downNext.Add(key);
			if (!pressed && held.Remove(key)) upNext.Add(key);
		}

		internal static void SetMouse(Vector3 position, bool buttonDown) {
			mouse = position;
			if (buttonDown && !mouseHeld) mouseDownNext = true;
			if (!buttonDown && mouseHeld) mouseUpNext = true;
			mouseHeld = buttonDown;
		}

		internal static void BeginFrame() {
			down = downNext;
			up = upNext;
			downNext = new HashSet<KeyCode>();
			upNext = new HashSet<KeyCode>();
			mouseDown = mouseDownNext;
			mouseUp = mouseUpNext;
			mouseDownNext = mouseUpNext = false;
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void Reset() {
			tilt = mouse = Vector3.zero;
			held.Clear();
			downNext.Clear();
			upNext.Clear();
			EndFrame();
			mouseHeld = mouseDownNext = mouseUpNext = false;
		}
	}
}
