/*
 * Tracks whether a game mode is unlocked, enabling its button and showing its lock overlay with
 * the price.
 */
using UnityEngine;
 
public class ModesSelectItem : PropertyAccessor{
	public GameMode gameMode;
	public tk2dUIItem button;
	public LockedItem lockitem;
	public bool unlock=false;
	public int price=15000;
	 
	 
	public void SetState(bool unlockFlag){
		unlock = unlockFlag;
		// The button is disabled while the mode is locked.
		button.enabled = unlock;
		if(unlock){	
			lockitem.Unlock();
		}else{
			lockitem.Lock(price);
		}
	}
	
	/// <summary>
	/// Animates the unlock but leaves the button's enabled flag unchanged.
	/// </summary>
	public void UnLock(){
		unlock=true;
		lockitem.TweenUnlock();
	}
}
