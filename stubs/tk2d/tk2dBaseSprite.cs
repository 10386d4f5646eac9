// Stand-in for 2D Toolkit's tk2dBaseSprite (tk2d plug-in, not available here): holds color, scale and sprite id; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : PropertyAccessor {
	/// <summary>
	/// These are plain fields here; in tk2d they are properties whose setters rebuild the sprite.
	/// </summary>
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = Vector3.one;
	public int spriteId;
}
