// Stand-in for 2D Toolkit's tk2dUIScrollbar (tk2d plug-in, not available here): only its value, kept in 0..1.
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour {
	[SerializeField]
	private float value;

	public float Value {
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}
