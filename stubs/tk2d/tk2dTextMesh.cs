// Stand-in for 2D Toolkit's tk2dTextMesh (tk2d plug-in, not available here): holds text, color and scale; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : PropertyAccessor {
	public string text = "";
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = Vector3.one;
}
