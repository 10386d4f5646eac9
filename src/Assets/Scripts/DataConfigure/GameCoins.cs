/*
 * Shows the player's coin total as a text mesh with a coin icon beside it, plus an add button that
 * opens the store. New totals arrive through FreshCoins: the first is shown at once, and later
 * ones are counted toward by a HOTween tween whose value Update copies into the text each frame.
 * After each text change, the icon and the click collider are laid out again from the measured
 * mesh widths. FlashCoinText starts a timed color flash that Update drives, and the add button
 * slides in and pulses, or slides out, through chained tweens.
 */
using UnityEngine;

public class GameCoins : MonoBehaviour {
	
	public DataConfigure dataConfigure;

	public tk2dTextMesh coinsValueText;
	public MeshFilter coinsValueTextMeshFilter;
	public tk2dSprite coinSprite;
	public MeshFilter coinsSpriteTextMeshFilter;
	public Transform itemsTransformRoot;
	
	public Vector3 addCoinButtonHidePosition;
	public float addCoinButtonHideDuration = 0.2f;
	public Vector3 addCoinButtonShowPosition;
	
	public Transform addCoinButtonSprite;
	public float addCoinButtonZoomDuration = 0.5f;
	public Vector3 addCoinButtonZoomIn;
	public Vector3 addCoinButtonZoomOut;
	
	public tk2dUIItem addCoinButton;
	
	public BoxCollider coinBoxCollider;
	Vector3 boxColliderCenter;
	Vector3 boxColliderSize;
	

	/// <summary>
	/// -1 means no total has been shown yet, so FreshCoins sets the value directly instead of
	/// tweening. HOTween animates this field by its name, so renaming it breaks the count-up.
	/// </summary>
	public int currentCoinCount = -1;
	public int targetCoinCount;
	public float coinTweenTime;
	public bool inCoinTweening = false;

	/// <summary>
	/// Frames left before FreshPosition measures the meshes again. Every text change resets it, and
	/// it only counts down while above zero.
	/// </summary>
	public int calculateLeftFrame = ConstDataConfigure.CalculateLeftFrameInterval;

	public bool setDataConfigureGameCoinControl = true;

	public Color warnNormalColor;
	public Color warnHighLightColor;
	public float warnFlashHighLightInterval;
	public float warnFlashNormalInterval;
	public float warnFlashIntervalLeft;
	public bool warnFlashHighLightFlag;
	public float warningMessageDuration = 1f;
	/// <summary>
	/// Seconds of flashing left, measured in unscaled time. Zero or below means no flash is
	/// running.
	/// </summary>
	public float warningMessageDurationLeftTime = -1;
	
	public bool warningLinearColorChange = false;
	
	void Start() {
		dataConfigure = DataConfigure.Singleton();
		if ( setDataConfigureGameCoinControl ){
			dataConfigure.AddGameCoinControls(this);
			ShowAddButton();
		}
		
		warningMessageDurationLeftTime = -1;
		// Resetting the sentinel makes the first FreshCoins call show the stored total without a
		// count-up.
		currentCoinCount = -1;
		FreshCoins(dataConfigure.gameCoins);

		// Falls back to a collider on this object, then to one on its parent. If neither exists,
		// FreshPosition leaves the collider step out.
		if ( coinBoxCollider == null ){
			coinBoxCollider = gameObject.GetComponent<BoxCollider>();
			if ( coinBoxCollider == null && transform.parent != null ){
				coinBoxCollider = transform.parent.gameObject.GetComponent<BoxCollider>();
			}
		}
		
		addCoinButton.OnClickUIItem += OnButtonClick;
	}
	
	
	void Update() {
		if ( calculateLeftFrame > 0 ){
			calculateLeftFrame--;
			if ( calculateLeftFrame <= 0 ){
				FreshPosition();
			}
		}
		
		if ( inCoinTweening ){
			FreshCoinsText(currentCoinCount);
			FreshPosition();
		}
		
		// The phase timer alternates between the highlight and normal intervals. In stepped mode
		// the color switches at each phase change. In linear mode it fades across the phase: for
		// example, a 0.2 s highlight phase with 0.1 s left gives a color halfway between highlight
		// and normal.
		if ( warningMessageDurationLeftTime > 0 ){
			warnFlashIntervalLeft -= Time.unscaledDeltaTime;
			if ( warnFlashIntervalLeft < 0 ){
				if ( warnFlashHighLightFlag == false ){
					warnFlashHighLightFlag = true;
					warnFlashIntervalLeft = warnFlashHighLightInterval;
					if ( warningLinearColorChange == false ){
						coinsValueText.color = warnHighLightColor;
					}
				} else {
					warnFlashHighLightFlag = false;
					warnFlashIntervalLeft = warnFlashNormalInterval;
					if ( warningLinearColorChange == false ){
						coinsValueText.color = warnNormalColor;
					}
				}
			}
			if ( warningLinearColorChange == true ){
				if ( warnFlashHighLightFlag == true ){
					coinsValueText.color = warnFlashIntervalLeft / warnFlashHighLightInterval * ( warnHighLightColor - warnNormalColor ) + warnNormalColor;
				} else {
					coinsValueText.color = warnFlashIntervalLeft / warnFlashNormalInterval * ( warnNormalColor - warnHighLightColor ) + warnHighLightColor;
				}
			}
			
			warningMessageDurationLeftTime -= Time.unscaledDeltaTime;
			if ( warningMessageDurationLeftTime < 0 ){
				coinsValueText.color = warnNormalColor;
				warnFlashHighLightFlag = false;
			}
		}
	}
	

	void FreshPosition () {
		if ( coinSprite != null ){
			// Puts the icon left of the text, offset by the text width plus half the icon width.
			// With text 2 units wide and an icon 1 unit wide, x is -2.5.
			coinSprite.XLocalPosition = - coinsValueTextMeshFilter.sharedMesh.bounds.size.x
				-  coinsSpriteTextMeshFilter.sharedMesh.bounds.size.x / 2;
		}
		if ( coinBoxCollider != null ){
			boxColliderCenter = coinBoxCollider.center;
			boxColliderSize = coinBoxCollider.size;
			
			// The collider is as wide as the text plus three icon widths, and its right edge sits
			// 0.3 past the origin. With the same 2 and 1, the size is 5 and the center is -2.2, so
			// it spans -4.7 to 0.3.
			boxColliderSize.x = coinsValueTextMeshFilter.sharedMesh.bounds.size.x + coinsSpriteTextMeshFilter.sharedMesh.bounds.size.x * 3;
			
			boxColliderCenter.x =  - boxColliderSize.x /2 + 0.3f;
			
			coinBoxCollider.center = boxColliderCenter;
			coinBoxCollider.size = boxColliderSize;
		}
	}
	
	public void FlashCoinText () {
		Debug.Log("FlashCoinText " + transform.root.name );
		warningMessageDurationLeftTime = warningMessageDuration;
	}
	
	public void FreshCoins ( int coinValue ){
		if ( currentCoinCount == -1 ){
			targetCoinCount = coinValue;
			currentCoinCount = targetCoinCount;
			FreshCoinsText(currentCoinCount);
		} else {
			BeginTweenCoin( coinValue );
		}
	}
	
	void FreshCoinsText ( int coinValue ){
		// Totals at or above MaxCoinsCount display as the cap itself. Only the text is clamped,
		// not the stored count.
		if ( coinValue < ConstDataConfigure.MaxCoinsCount ){
			coinsValueText.text = coinValue.ToString();
		} else {
			coinsValueText.text = ConstDataConfigure.MaxCoinsCount.ToString();
		}
		calculateLeftFrame = ConstDataConfigure.CalculateLeftFrameInterval;
	}
	
	public void BeginTweenCoin(int coinValue ){
		inCoinTweening = true;
		
		targetCoinCount = coinValue;
		// Killing the running tween first lets a newer total replace an older count-up, continuing
		// from the value currently held.
		Holoville.HOTween.HOTween.Kill(this);
		Holoville.HOTween.HOTween.To(this, coinTweenTime, 
		                             new Holoville.HOTween.TweenParms()
		                             .Prop( "currentCoinCount", targetCoinCount )
		                             .UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		                             .OnComplete( EndTweenCoin )
		                             .UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		                             );
	}
	
	/// <summary>
	/// Writes the final count once more, because Update stops refreshing the text once
	/// inCoinTweening is cleared.
	/// </summary>
	public void EndTweenCoin () {
		inCoinTweening = false;
		FreshCoinsText(currentCoinCount);
	}
	
	
	public void OnButtonClick(tk2dUIItem evt)
	{
		if ( evt == addCoinButton ){
			dataConfigure.ShowStore();
		}
	}
	
	public void HideAddButton () {
		Debug.Log("Hide Add Button : " + transform.root.name );
		
		// The button stops taking clicks at once. The pulse is stopped so that ResetAddCoins can
		// restore the resting scale when the slide ends.
		addCoinButton.enabled = false;
		Holoville.HOTween.HOTween.Kill(itemsTransformRoot);
		
		KillAddCoinsTween();
		
		Holoville.HOTween.HOTween.To(itemsTransformRoot, addCoinButtonHideDuration, 
		                             new Holoville.HOTween.TweenParms()
		                             .Prop( "localPosition", addCoinButtonHidePosition )
		                             .OnComplete(ResetAddCoins)
		                             .UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		                             );
	}
	
	public void HideAddButtonWithoutTween () {
		addCoinButton.enabled = false;
		KillAddCoinsTween();
		// Snaps to the hidden spot with no slide, and the icon keeps whatever scale the stopped
		// pulse left it at.
		itemsTransformRoot.localPosition = addCoinButtonHidePosition;
	}
	
	public void ShowAddButton () {
		addCoinButton.enabled = true;
		Holoville.HOTween.HOTween.Kill(itemsTransformRoot);
		Holoville.HOTween.HOTween.To(itemsTransformRoot, addCoinButtonHideDuration, 
		                             new Holoville.HOTween.TweenParms()
		                             .Prop( "localPosition", addCoinButtonShowPosition )
		                             .OnComplete(BeginAddCoinsTween)
		                             .UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		                             );
	}
	
	public void ResetAddCoins () {
		addCoinButtonSprite.localScale = addCoinButtonZoomOut;
	}
	
	public void BeginAddCoinsTween () {
		Holoville.HOTween.HOTween.Kill(addCoinButtonSprite);
		addCoinButtonSprite.localScale = addCoinButtonZoomOut;
		// Loops without end, yoyoing between the zoom-out and zoom-in scales, until a Kill on the
		// sprite stops it.
		Holoville.HOTween.HOTween.To(addCoinButtonSprite, addCoinButtonZoomDuration, 
		                             new Holoville.HOTween.TweenParms()
		                             .Prop( "localScale", addCoinButtonZoomIn )
		                             .Loops(-1, Holoville.HOTween.LoopType.YoyoInverse)
		                             .UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		                             );
	}

	public void KillAddCoinsTween () {
		Holoville.HOTween.HOTween.Kill(addCoinButtonSprite);
	}
}
