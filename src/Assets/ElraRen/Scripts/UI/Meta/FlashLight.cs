/*
 * Animates a scene's lights: a single Light pulses its intensity without end, and each
 * FlashLightPoint gets a random delay and period, starts blinking and is turned to face away from
 * its parent. Start also, as flags allow, gives each point a random scale, sprite or colour, pulls
 * far points inward and randomises their height; all of this happens once.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlashLight : MonoBehaviour {

	//serve one Light Object Only
	public Light garageLight;

	//light flash
	public float lightFadeSpeed;
	public Vector2 insitensityRangeValue;
	public float lightFadeDelayTime;

	//serve sprites list
	public List<FlashLightPoint>  flashPoints;
	public Vector2 periodRange;
	public Vector2 delayTimeRange;

	//distribute randomly
	public bool rangeColor = false;
	public List<Color> rangeColorList;
	public bool rangeSpriteScale = false;
	public Vector2 rangeSpriteScaleValue;
	public bool rangeSprite = false;
	public List<tk2dSprite> rangeSpriteList;
	public bool rangeHeight = false;
	public Vector2 rangeHeightValue;
	//exceed position defalut change to near limit position
	public bool limitDistance = false;
	public float limitDistanceValue = 14f;
	Vector3 limitPosition;

	// light smoothly
	public void FadeLight(){

		// Resets to the low value, waits lightFadeDelayTime, rises to the high value and falls
		// back over two yoyo loops, then calls itself again; a high value of 2 with a speed of 1
		// gives 1 s up and 1 s down.
		garageLight.intensity = insitensityRangeValue.x;

		Holoville.HOTween.HOTween.To(garageLight, insitensityRangeValue.y/lightFadeSpeed *0.5f, 
		                             new Holoville.HOTween.TweenParms().Prop("intensity", insitensityRangeValue.y)
		                             .OnComplete(FadeLight)
		                             .Delay(lightFadeDelayTime)
		                             .Loops(2, Holoville.HOTween.LoopType.YoyoInverse)
		                             );
	}

	// Use this for initialization
	void Start () {

		FadeLight ();

		for(int i=0; i < flashPoints.Count; i++){
			flashPoints[i].delayTime = Random.Range(delayTimeRange.x, delayTimeRange.y);
			flashPoints[i].period 	= Random.Range(periodRange.x, periodRange.y);

			flashPoints[i].FlashPoint();

			// turn around
			limitPosition = flashPoints[i].MyTransform.position - flashPoints[i].MyTransform.parent.position;
			limitPosition.y = 0f;
			flashPoints[i].MyTransform.forward= limitPosition.normalized;

			//randomize
			if(rangeSpriteScale){
				flashPoints[i].pointSprite.scale = Vector3.one * Random.Range(rangeSpriteScaleValue.x, rangeSpriteScaleValue.y);
			}

			if(rangeSprite && rangeSpriteList.Count > 0){
				// Integer Random.Range excludes its maximum, so this yields 0 to Count*100-1, and
				// the modulo turns it into a valid index.
				flashPoints[i].pointSprite.spriteId  = rangeSpriteList[Random.Range(0, rangeSpriteList.Count * 100) % rangeSpriteList.Count].spriteId;
			}

			if(rangeColor && rangeColorList.Count > 0){
				flashPoints[i].pointSprite.color = rangeColorList[Random.Range(0, rangeColorList.Count * 100) % rangeColorList.Count];
				// Later blink cycles peak at the new colour's alpha.
				flashPoints[i].lightAlpha	= flashPoints[i].pointSprite.color.a;
			}

			//radio transform limit
			if(limitDistance){
				limitPosition = flashPoints[i].transform.localPosition;
				limitPosition.y = 0f;
				
				// Points beyond the limit on the horizontal plane are folded back inside it: the
				// new distance is twice the limit minus the old distance, so a limit of 14 and a
				// distance of 17 give 11.
				if(limitPosition.magnitude > limitDistanceValue){
					limitPosition = limitPosition.normalized * (limitDistanceValue * 2f - limitPosition.magnitude);

					limitPosition.y = flashPoints[i].transform.localPosition.y;
					
					flashPoints[i].transform.localPosition = limitPosition;
				}

			}

			//height limit
			if(rangeHeight){
				limitPosition = flashPoints[i].transform.localPosition;

				// Uses the full 3D local distance and the same limitDistanceValue, after any fold
				// above, to decide which points get a random height.
				if(limitPosition.magnitude > limitDistanceValue){
					limitPosition.y = Random.Range(rangeHeightValue.x, rangeHeightValue.y);
					
					flashPoints[i].transform.localPosition = limitPosition;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
