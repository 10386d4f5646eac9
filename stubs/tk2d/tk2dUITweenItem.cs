// Stand-in for 2D Toolkit's tk2dUITweenItem (tk2d plug-in, not available here): only used as a field type.
using UnityEngine;

/// <summary>
/// Has no members here, unlike 2D Toolkit's, which scales on press and release.
/// </summary>
public class tk2dUITweenItem : MonoBehaviour {
}
