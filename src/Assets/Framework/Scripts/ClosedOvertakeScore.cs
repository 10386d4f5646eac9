/*
 * Floating score label. SetOvertakeScore sets its text, color and start position. From then on,
 * Update raises it by moveYOffsetSpeed per second until durationTime runs out, then destroys the
 * object.
 */
using UnityEngine;

public class ClosedOvertakeScore : PropertyAccessor
{
	public tk2dTextMesh textMesh;
	public float moveYOffsetSpeed;
	public float durationTime;

	public bool inTweening;

	public void SetOvertakeScore(string text, float uiXLocalPosition, float initUiYLocalPosition, Color textColor)
	{
		textMesh.text = text;
		textMesh.color = textColor;
		XLocalPosition = uiXLocalPosition;
		YLocalPosition = initUiYLocalPosition;
		inTweening = true;
    }

	void Update()
	{
		if(inTweening){
			YLocalPosition += moveYOffsetSpeed * Time.deltaTime;
			durationTime -= Time.deltaTime;
			if (durationTime < 0f) {
				Destroy (gameObject);
			}
		}
	}
}
