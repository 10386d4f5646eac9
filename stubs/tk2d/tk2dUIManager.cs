// Stand-in for 2D Toolkit's tk2dUIManager (tk2d plug-in, not available here): the scene's UI manager, made when asked for and missing.
using UnityEngine;

public class tk2dUIManager : MonoBehaviour {
	public bool UseMultiTouch;

	private static tk2dUIManager instance;

	public static tk2dUIManager Instance {
		get {
			if (instance == null) {
				tk2dUIManager[] found = FindObjectsOfType<tk2dUIManager>();
				instance = found.Length > 0 ? found[0] : new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
			}
			return instance;
		}
	}
}
