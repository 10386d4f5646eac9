// The player's hand and eyes: one typed command a line, as a person plays.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns one typed line into an action on the running scene and returns the text to print, which is
/// empty when there is nothing to report. The first word picks the action and the rest of the line,
/// trimmed, is its argument. Button commands look the button up by object name among the host's
/// scene objects, act on it, then advance one frame so the press takes effect before the next
/// command. Show reports the level name, active texts, enabled buttons and the coins of each
/// DataConfigure found.
/// </summary>
public static class Commands {

	public static string Run(string line) {
		// Splitting into at most two pieces keeps spaces inside the argument, so "click my button"
		// looks up the name "my button"; RemoveEmptyEntries lets a blank line give no words.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return string.Empty;
		}
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "click":
		case "down":
		case "up":
			tk2dUIItem button = Button(argument);
			if (button == null) {
				return "no active button " + argument + "\n";
			}
			if (words[0] == "click") {
				button.HostClick();
			} else if (words[0] == "down") {
				button.HostDown();
			} else {
				button.HostUp();
			}
			// Advancing one frame lets the scene react to the press before the next command or
			// show runs.
			Host.Step(Host.FrameDelta);
			return string.Empty;
		case "wait":
			// The invariant culture makes "wait 0.5" read as half a second on any locale; a
			// non-number throws FormatException out of Run.
			Host.Run(float.Parse(argument, CultureInfo.InvariantCulture));
			return string.Empty;
		case "show":
			return Show();
		case "tilt":
			Host.SetTilt(new Vector3(float.Parse(argument, CultureInfo.InvariantCulture), 0f, 0f));
			Host.Step(Host.FrameDelta);
			return string.Empty;
		case "mouse":
			// Only x comes from the argument and y stays at mid-screen, so "mouse 100" puts the
			// pointer 100 pixels from the left edge, halfway up.
			Host.SetMouse(new Vector3(float.Parse(argument, CultureInfo.InvariantCulture), Screen.height / 2f, 0f), false);
			Host.Step(Host.FrameDelta);
			return string.Empty;
		default:
			return "unknown command " + words[0] + "\n";
		}
	}

	public static tk2dUIItem Button(string name) {
		// When several active objects share the name and carry an enabled tk2dUIItem, the last in
		// SceneObjects order wins; the result is null when none qualifies.
		return Host.SceneObjects()
			.Where(o => o.name == name && o.activeInHierarchy)
			.Select(o => o.GetComponent<tk2dUIItem>())
			.LastOrDefault(b => b != null && b.enabled);
	}

	public static string Show() {
		StringBuilder text = new StringBuilder();
		text.Append("level: ").Append(Application.loadedLevelName).Append('\n');
		foreach (GameObject o in Host.SceneObjects()) {
			tk2dTextMesh mesh = o.GetComponent<tk2dTextMesh>();
			if (o.activeInHierarchy && mesh != null && !string.IsNullOrEmpty(mesh.text)) {
				text.Append("text ").Append(o.name).Append(": ").Append(mesh.text.Replace("\n", " / ")).Append('\n');
			}
		}
		text.Append("buttons:");
		foreach (GameObject o in Host.SceneObjects()) {
			tk2dUIItem button = o.GetComponent<tk2dUIItem>();
			if (o.activeInHierarchy && button != null && button.enabled) {
				text.Append(' ').Append(o.name);
			}
		}
		text.Append('\n');
		// Each DataConfigure found adds its own coins line, so a scene without one prints no coins
		// line.
		foreach (DataConfigure dataConfigure in UnityEngine.Object.FindObjectsOfType<DataConfigure>()) {
			text.Append("coins: ").Append(dataConfigure.gameCoins).Append('\n');
		}
		return text.ToString();
	}
}
