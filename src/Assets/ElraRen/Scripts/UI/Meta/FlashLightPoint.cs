/*
 * Blinks one sprite: Awake records its starting colour and alpha as the lit level, and each
 * FlashPoint call snaps to darkAlpha, waits delayTime, fades up and back, then starts again.
 */
using UnityEngine;

public class FlashLightPoint : PropertyAccessor {

	//light flash
	public float delayTime = 3f;
	
	//sprite
	public float darkAlpha = 0f;
	public float period = 5f;

	public tk2dSprite pointSprite;
	public float lightAlpha = 1f;

	public Color tempColor;

	public void Awake () {
		tempColor = pointSprite.color;
		this.lightAlpha = this.tempColor.a;
	}
	
	public void FlashPoint(){
		tempColor.a = this.darkAlpha;
		pointSprite.color = tempColor;

		tempColor.a = this.lightAlpha;

		// Each leg takes half the period, so a period of 5 gives 2.5 s fading up and 2.5 s fading
		// down.
		Holoville.HOTween.HOTween.To(pointSprite, period * 0.5f, 
		                             //first is Alpha part
		                             new Holoville.HOTween.TweenParms().Prop("color", tempColor )
		                             .OnComplete(FlashPoint)
		                             .Delay(delayTime)
		                             .Loops(2, Holoville.HOTween.LoopType.YoyoInverse)
		                             );
	}

}
