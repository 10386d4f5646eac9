/*
 * Drives a purchasable lock overlay. It shows a price with a coin icon beside it, resets the lock
 * visuals, and plays an unlock animation that fades the lock out, flashes an unlock sprite and
 * finally deactivates the overlay. Lock restores the alphas that TweenUnlock fades to zero, so it
 * must run before the item is shown locked again. SetPrice restarts a frame countdown that Update
 * consumes, and the coin is placed only when that countdown reaches zero. Child references come
 * from GetComponents, which finds them by fixed names under this transform.
 */
using UnityEngine;
using Holoville.HOTween;

public class LockedItem : PropertyAccessor {
	public float coinOffset=0.1f;
	public tk2dTextMesh priceText;
	public int price=int.MaxValue;
	public MeshFilter priceTextMeshFilter;
	public tk2dUIItem lockButton;
	public tk2dSprite coinSprite;
	public MeshFilter coinSpriteMeshFilter;
	public tk2dSprite lockSprite;
	public tk2dSprite lockMask;
	public tk2dSprite unlockSprite;
	/// <summary>
	/// Frames left before the coin is repositioned; Update decrements it and calls FreshPosition on
	/// reaching zero, and SetPrice rearms it.
	/// </summary>
	public int calculateLeftFrame=ConstDataConfigure.CalculateLeftFrameInterval;
	public Vector2 zoomLocalScale = new Vector2(1f,1.2f);
	public float zoomTime = 0.2f;
	public float lockMaskAlphaValue = 0.8f;
	Color tempColor;
	public float unlockTweenTime=0.2f;
	public Vector3 showScale = Vector3.one;
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, so the references fill
	/// themselves in.
	/// </summary>
	void Reset(){
		GetComponents();
	}
	
	/// <summary>
	/// Records the mask's authored alpha so Lock and TweenUnlock can restore it after a fade to
	/// zero.
	/// </summary>
	void Awake(){
		if(lockMask!=null){
			tempColor = lockMask.color;
			lockMaskAlphaValue = tempColor.a;
		}
	}
	
	/// <summary>
	/// Children are looked up by fixed paths, and Transform.Find returns null for a missing path,
	/// so a missing child throws here. When a reference is already set, it is renamed to the name
	/// the lookup expects instead. lockButton must sit on this same object.
	/// </summary>
	public void GetComponents () {
		if(priceText==null){
			priceText = transform.Find("PriceText").gameObject.GetComponent<tk2dTextMesh>();
			priceTextMeshFilter = priceText.gameObject.GetComponent<MeshFilter>();
		}else{
			priceText.name = "PriceText";
		}
		lockButton = gameObject.GetComponent<tk2dUIItem>();
		if(coinSprite==null){
			coinSprite = transform.Find("PriceText/Coin").gameObject.GetComponent<tk2dSprite>();
			coinSpriteMeshFilter = coinSprite.gameObject.GetComponent<MeshFilter>();
		}else{
			coinSprite.name = "Coin";
		}
		lockSprite = transform.Find("LockSprite").gameObject.GetComponent<tk2dSprite>();
		unlockSprite = transform.Find("UnlockSprite").gameObject.GetComponent<tk2dSprite>();
	}
	
	public void Lock(int price){
		transform.localScale = showScale;	
		gameObject.SetActive(true);
		ToggleChildObject(true);
		coinSprite.transform.localScale = Vector3.one;
		priceText.transform.localScale = Vector3.one;
		// Lock sprite fully opaque, mask back to its saved alpha, unlock sprite invisible: the
		// reverse of the state TweenUnlock ends in.
		tempColor = lockSprite.color;
		tempColor.a = 1f;
		lockSprite.color = tempColor;
		if(lockMask!=null){
			tempColor = lockMask.color;
			tempColor.a = lockMaskAlphaValue;
			lockMask.color=	tempColor;
		}
		tempColor = unlockSprite.color;
		tempColor.a = 0f;
		unlockSprite.color = tempColor;
		SetPrice(price);
	}
	
	public void Unlock(){
		gameObject.SetActive(false);
		ToggleChildObject(false);
	}
	
	/// <summary>
	/// Objects parented directly to this transform already follow its active state, so only
	/// references placed elsewhere are switched explicitly.
	/// </summary>
	public void ToggleChildObject(bool flag){
		if(lockButton!=null && lockButton.transform.parent!=transform){
			lockButton.gameObject.SetActive(flag);
		}
		if(priceText!=null && priceText.transform.parent!=transform){
			priceText.gameObject.SetActive(flag);
		}
		 
		if(coinSprite!=null&& coinSprite.transform.parent!=transform){
			coinSprite.gameObject.SetActive(flag);
		}
		if(lockSprite!=null&& lockSprite.transform.parent!=transform){
			lockSprite.gameObject.SetActive(flag);
		} 
		if(lockMask!=null&& lockMask.transform.parent!=transform){
			lockMask.gameObject.SetActive(flag);
		} 
		if(unlockSprite!=null&& unlockSprite.transform.parent!=transform){
			unlockSprite.gameObject.SetActive(flag);
		}
	}
	
	public void TweenUnlock(){ 
		// Coin and price vanish at once. Lock and mask fade to zero over unlockTweenTime, while
		// the unlock sprite fades in and yoyos back out. With 0.2 s the flash peaks at 0.2 s, when
		// the sound plays, and Unlock deactivates everything at 0.4 s.
		lockButton.enabled = false;
		gameObject.SetActive(true);		
		coinSprite.transform.localScale= Vector3.zero;
		priceText.transform.localScale = Vector3.zero;
		tempColor = lockSprite.color;
		tempColor.a = 1f;
		lockSprite.color = tempColor;
		tempColor.a = 0f;
		HOTween.To(lockSprite,unlockTweenTime,new TweenParms().Prop("color",tempColor));
		if(lockMask!=null){
			tempColor = lockMask.color;
			tempColor.a = lockMaskAlphaValue;
			lockMask.color=	tempColor;
			tempColor.a = 0f;
			HOTween.To(lockMask,unlockTweenTime,new TweenParms().Prop("color",tempColor));
		}
		tempColor = unlockSprite.color;
		tempColor.a = 0f;
		unlockSprite.color = tempColor;
		tempColor.a = 1f;
		HOTween.To(unlockSprite,unlockTweenTime,new TweenParms().Prop("color",tempColor).Loops(2,LoopType.Yoyo));
		Invoke("Unlock",unlockTweenTime*2f);
		Invoke("PlayUnlockSound",unlockTweenTime);
	}
	
	public void PlayUnlockSound(){
		DataConfigure.Singleton().PlaySound("Unlock");
	}
	
	public void Show(tk2dUIItem evt){
		// Killing the transform's running tweens first keeps a Show, Hide or shake already in
		// progress from fighting the new one.
		HOTween.Kill(gameObject.transform);
		HOTween.To(gameObject.transform,zoomTime,new TweenParms().Prop("localScale",Vector3.one));
	}
	
	public void Hide(tk2dUIItem evt){
		HOTween.Kill(gameObject.transform);
		HOTween.To(gameObject.transform,zoomTime,new TweenParms().Prop("localScale",Vector3.zero));
	}
	
	public void ShakeScle(){
		HOTween.Kill(gameObject.transform);
		// Starts at showScale*zoomLocalScale.x and pulses to Vector3.one*zoomLocalScale.y and
		// back; with the defaults that is 1 → 1.2 → 1 over 0.4 s.
		gameObject.transform.localScale = showScale*zoomLocalScale.x;
		HOTween.To(this.gameObject.transform,zoomTime,new TweenParms().Prop("localScale",Vector3.one*zoomLocalScale.y).Loops(2,LoopType.Yoyo));
	}
	
	public void SetPrice(int priceValue){
		price = priceValue;
		priceText.text = priceValue.ToString();
		// Rearms the countdown so the coin is re-placed for the new text width.
		calculateLeftFrame = ConstDataConfigure.CalculateLeftFrameInterval;
	}
	
	void Update(){
		if(calculateLeftFrame>0){
			calculateLeftFrame=calculateLeftFrame-1;
			if(calculateLeftFrame<=0){
				FreshPosition();
			}
		}
	}
	
	void FreshPosition(){
		// Places the coin right of the text centre: half the text mesh width, plus half the coin
		// mesh width, plus coinOffset scaled by the coin's x scale. For example, 2-unit text, a
		// 0.5-unit coin and scale 1 give 1 + 0.25 + 0.1 = 1.35.
		coinSprite.XLocalPosition = priceTextMeshFilter.sharedMesh.bounds.size.x/2f+coinSpriteMeshFilter.sharedMesh.bounds.size.x/2f+coinOffset*coinSprite.scale.x;
		coinSprite.ZLocalPosition=0f;
	}
	
}
