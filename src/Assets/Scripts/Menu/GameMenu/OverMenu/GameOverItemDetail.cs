/*
 * Drives one results row that slides into place and counts its value and coin amount up from zero.
 * Init stores the targets and moves the row to its start position. BeginTween then runs the slide
 * and, a little later, the count-up, while Update copies the tweened fields into the text meshes.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameOverItemDetail : MonoBehaviour {
	
	public GameControlCenter gameControlCenter;
	/// <summary>
	/// The member item of the menu.
	/// </summary>
	public tk2dTextMesh itemNameText;
	public tk2dTextMesh itemValue;
	public tk2dTextMesh itemUnit;
	public tk2dTextMesh itemCoinValue;

	public float targetValue;
	public float currentValue;

	public int targetCoinCount;
	public int currentCoinCount;
	
	public Vector3 initLocalPosition;
	public Vector3 showLocalPosition;
	
	public float tweenTime = 0.24f;
	public float valueTweenTime = 0.5f;
	public float valueTweenDelay = 0.25f;
	
	public bool inTweening;
	public string valueStringFormat = "f2";
	
	public bool beenInitFlag;
	
	public void Init ( float value, int coinCount ) {
		// The row's placed position becomes the destination. Only the x of initLocalPosition is
		// used, so the row slides horizontally.
		showLocalPosition = transform.localPosition;
		initLocalPosition.y = showLocalPosition.y;
		initLocalPosition.z = showLocalPosition.z;
		
		transform.localPosition = initLocalPosition;
		beenInitFlag = true;
		
		targetValue = value;
		currentValue = 0;
		
		targetCoinCount = coinCount;
		currentCoinCount = 0;
		
		if ( itemValue != null ){
			itemValue.text = currentValue.ToString(valueStringFormat);
		}
		if ( itemCoinValue != null ){
			itemCoinValue.text = currentCoinCount.ToString();
		}
	}
	
	public void BeginTween ( float delayTime = 0 ) {
		if ( itemValue != null ){
			itemValue.text = currentValue.ToString(valueStringFormat);
		}
		if ( itemCoinValue != null ){
			itemCoinValue.text = currentCoinCount.ToString();
		}
		
		inTweening = true;
		// This stops an earlier count-up on this row. The slide tween targets the transform, so it
		// is not killed here.
		HOTween.Kill(this);
		
		HOTween.To(transform, tweenTime,
		           new TweenParms()
		           .Prop( "localPosition", showLocalPosition)
		           .UpdateType(UpdateType.TimeScaleIndependentUpdate)
		           .Delay( delayTime )
		           .OnPlay( PlayDetailShowSound )
		           );
		
		// HOTween sets both fields by name, so they must keep these names.
		HOTween.To(this, valueTweenTime,
		           new TweenParms()
		           .Prop( "currentValue", targetValue)
		           .Prop( "currentCoinCount", targetCoinCount)
		           .OnComplete( EndTween )
		           .UpdateType(UpdateType.TimeScaleIndependentUpdate)
		           .Delay( delayTime + valueTweenDelay )
		           );
		
	}
	
	/// <summary>
	/// Counts from the slide's start delay to the end of the count-up; the slide's own duration is
	/// not included.
	/// </summary>
	public float GetTweenTime () {
		return valueTweenTime + valueTweenDelay;
	}
	
	public void PlayDetailShowSound () {
		gameControlCenter.dataConfigure.PlaySound("GameOverDetailShow");
	}
	
	public void EndTween () {
		// Runs Update once more while inTweening is still true, so the final values reach the
		// text.
		Update ();
		inTweening = false;
	}
	
	void Update () {
		if ( inTweening ){
			if ( itemValue != null ){
				itemValue.text = currentValue.ToString(valueStringFormat);
			}
			if ( itemCoinValue != null ){
				itemCoinValue.text = currentCoinCount.ToString();
			}
		}
	}
}
