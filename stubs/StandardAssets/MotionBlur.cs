// Stand-in for Standard Assets' MotionBlur image effect (not available here): holds the blur amount; nothing is drawn.
using UnityEngine;

public class MotionBlur : MonoBehaviour {
	public float blurAmount = 0.8f;
}
