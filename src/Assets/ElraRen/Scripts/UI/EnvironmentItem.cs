/*
 * Holds one scene and time-of-day choice with its price; SetState applies a stored lock state at
 * once, while UnLock marks the item unlocked and plays its unlock tween.
 */
using UnityEngine;

public class EnvironmentItem : MonoBehaviour {

	public TimeType timeType;
	public SceneType sceneType;

	public tk2dUIItem button;

	public LockedItem lockitem;
	
	// locked state configure
	public bool unlock = false;
	public bool lockwithTIme = false;
	public int price = 15000;
	
	// change locked state
	public void SetState( bool unlockFlag ){
		this.unlock = unlockFlag;
		
		button.enabled = unlock;
		
		if(unlock)
			lockitem.Unlock();
		else
			lockitem.Lock(price);
	}

	public void UnLock(){

		unlock = true;
		
		lockitem.TweenUnlock();
	}
}
