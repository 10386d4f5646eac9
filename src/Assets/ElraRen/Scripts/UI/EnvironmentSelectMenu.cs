/*
 * Drives the scene select screen, whose item list is split in half: the first half is shown by day
 * and the second half by night. The next-page button swaps between the halves with staggered
 * slides and a sprite moving along a path. Start reads each item's lock state, records its resting
 * position, wires the clicks and lays out the day view. Clicking an unlocked item loads its race;
 * clicking a lock checks coins, asks through Dialog, then pays, unlocks the item and its partner
 * in the other half, and saves. During each transition ButtonToggle turns input off, and a delayed
 * Invoke turns it back on after ChangeEnvironmentTimeDuration.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentSelect : MonoBehaviour {

	public DataConfigure dataConfigure;

	// label current day time scene

	public TimeType currentTimeState = TimeType.Day;

	// time sprite create the sequence in path of way nodes
	public Transform[] showPath;
	public Transform[] hidePath;

	// time scene backdrop
	public float moveDistance;

	// time state sprites
	public tk2dSprite daytimeStateSprite;
	public tk2dSprite daytimeStateSpriteMask;
	public tk2dSprite nightTimeStateSprite;
	public tk2dSprite nightTimeStateSpriteMask;
	public float moveDelayIntarval = 0.1f;
	public float moveShowDelay = 0.1f;
	public float durationTime = 0.5f;

	public tk2dSprite[] nightTimeBackdropSpriteMask;
	public float[] nightTimeBackdropSpriteMaskAlpha;

	Color tempColor;

	[HideInInspector]
	public PropertyAccessor dayEnvironmentItems;

	[HideInInspector]
	public PropertyAccessor nightEnvironmentItems;

	public EnvironmentItem[] environmentItemList;

	// level select menu configure
	public tk2dUIItem backButton;
	public tk2dUIItem nextPageButton;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem removeAdsButton;
	
	public tk2dUIItem settingButton;
	public Setting currentSetting;

	/// <summary>
	/// Filled in Start in the same order as environmentItemList; slides into view start at this
	/// position minus moveDistance along x, and slides out go to this position plus moveDistance.
	/// </summary>
	public System.Collections.Generic.List<Vector3> environmentItemLocalPositionList = new System.Collections.Generic.List<Vector3>();

	// Use this for initialization
	void Start () {
		this.dataConfigure = DataConfigure.Singleton ();
		
		// locked state configure
		environmentItemLocalPositionList.Clear();
		for (int i=0; i < environmentItemList.Length; i++) {
			
			dataConfigure.LoadEnvironmentItemData(ref environmentItemList[i]);
			
			environmentItemList[i].button.OnClickUIItem += OnEnvironmentItemClick;

			environmentItemList[i].lockitem.lockButton.OnClickUIItem += OnEnvironmentLockButtonClickCoinCheck;
			
			// Must be recorded before the first MoveEnvironmentButton call, which moves items
			// relative to these positions.
			environmentItemLocalPositionList.Add(environmentItemList[i].transform.localPosition);
		}

		// Matches the default Day state: the day half slides in and the night half slides out.
		MoveEnvironmentButton(true, true);
		MoveEnvironmentButton(false, false);

		Invoke("ButtonDisable", 0.01f);
		// Input stays off until the opening slides have had time to finish.
		Invoke("ButtonEnable", ChangeEnvironmentTimeDuration());

		// level select menu configure
		backButton.OnClickUIItem += OnButtonClick;
		nextPageButton.OnClickUIItem += OnButtonClick;
		
		settingButton.OnClickUIItem += OnButtonClick;

		this.currentSetting.dataConfigure = this.dataConfigure;
		this.currentSetting.Init();

		this.moreGamesButton.OnClickUIItem += OnButtonClick;
		this.removeAdsButton.OnClickUIItem += OnButtonClick;
	}

	void Update () {
	}
	
	// level select menu control
	void OnButtonClick(tk2dUIItem evt){
		if (evt == this.backButton) {

			dataConfigure.LoadModesSelectScene();

		} else if (evt == this.nextPageButton) {

			ChangeEnvironmentTime();
			Invoke("ButtonEnable", ChangeEnvironmentTimeDuration());

		} else if (evt == this.moreGamesButton) {
			
			dataConfigure.MoreGames();

		} else if (evt == this.removeAdsButton) {
			
			dataConfigure.ShowStore();
			
		}else if(evt == this.settingButton){

			currentSetting.Show();
		}
	}

	// time flag
	float  ChangeEnvironmentTimeDuration(){
		// Example: durationTime 0.5, moveDelayIntarval 0.1, 8 items and moveShowDelay 0.1 give 0.5
		// + 0.8 + 0.1 = 1.4 s. That is longer than the last staggered tween, because the stagger
		// inside a half covers only Length/2 items.
		return durationTime + this.moveDelayIntarval * environmentItemList.Length + moveShowDelay;
	}

	/// <summary>
	/// Turns input off but never back on; the caller schedules ButtonEnable.
	/// </summary>
	void ChangeEnvironmentTime(){

		ButtonDisable();

		if(currentTimeState == TimeType.Day){

			MoveTimeSprite(daytimeStateSprite.MyTransform, false);
			MoveTimeSprite(nightTimeStateSprite.MyTransform, true);

			// environment item
			MoveEnvironmentButton(true, false);
			MoveEnvironmentButton(false, true);

			currentTimeState = TimeType.Night;
		}else{

			MoveTimeSprite(daytimeStateSprite.MyTransform, true);
			MoveTimeSprite(nightTimeStateSprite.MyTransform, false);

			// environment item
			MoveEnvironmentButton(true, true);
			MoveEnvironmentButton(false, false);

			currentTimeState = TimeType.Day;
		}
	}

	// backdrop
	public void MoveTimeSprite(Transform target, bool showFlag){

		// ButtonEnable is what turns this button back on.
		nextPageButton.enabled = false;

		// Walks the target through each path node's local position in turn; each leg takes
		// durationTime divided by the node count, so durationTime 0.5 with 5 nodes gives 0.1 s per
		// leg.
		Holoville.HOTween.Sequence trajectorySequence = new Holoville.HOTween.Sequence();

		if(showFlag){
			for(int i=0; i<showPath.Length; i++){

				if(i != showPath.Length-1){
					trajectorySequence.Append(
						Holoville.HOTween.HOTween.To(target, durationTime/ showPath.Length, 
							new Holoville.HOTween.TweenParms().Prop("localPosition", 
						                                        showPath[i].localPosition)
						)
					);
				}else{
					trajectorySequence.Append(
						Holoville.HOTween.HOTween.To(target, durationTime/ showPath.Length, 
							new Holoville.HOTween.TweenParms().Prop("localPosition", 
						                                        showPath[i].localPosition)
						)
					);
				}
			}
		} else {

			for(int i=0; i<hidePath.Length; i++){
				trajectorySequence.Append(
					Holoville.HOTween.HOTween.To(target, durationTime/ hidePath.Length, 
						new Holoville.HOTween.TweenParms().Prop("localPosition", 
					                                        hidePath[i].localPosition)
					)
				);
			}
		}

		trajectorySequence.Play();
	}

	// background configure
	void MoveEnvironmentButton(bool isDayTime, bool showFlag){

		// isDayTime picks indices 0 to Length/2-1 or Length/2 to the end; with an odd count the
		// night half gets the extra item, so 7 items split into 0-2 and 3-6.
		if(isDayTime){

			if(showFlag){

				daytimeStateSpriteMask.scale = Vector3.zero;

				// second half will be deployed from left side reversely
				for(int i=0; i<environmentItemList.Length/2; i++){
					// Snaps the item left by moveDistance, then tweens it back to rest; item 2
					// starts after 0.1*2 + 0.1 = 0.3 s with the default delays.
					environmentItemList[i].transform.localPosition = environmentItemLocalPositionList[i] - Vector3.right * moveDistance;

					Holoville.HOTween.HOTween.To(environmentItemList[i].transform, durationTime, 
						new Holoville.HOTween.TweenParms()
						           .Prop("localPosition", environmentItemLocalPositionList[i])
						           .Delay(moveDelayIntarval * i + moveShowDelay));
				}
			}else{

				daytimeStateSpriteMask.scale = Vector3.one;

				// day environment item backdrop gradually changed from start to end of the list
				for(int i=0; i<environmentItemList.Length/2; i++){
					// Hiding leaves out moveShowDelay, so the outgoing half starts moving before
					// the incoming half.
					Holoville.HOTween.HOTween.To(environmentItemList[i].transform, durationTime, 
						new Holoville.HOTween.TweenParms()
								   .Prop("localPosition", environmentItemLocalPositionList[i]  + Vector3.right * moveDistance)
						           .Delay(moveDelayIntarval * i));
				}
			}
			
		}else{
			
			if(showFlag){

				nightTimeStateSpriteMask.scale = Vector3.zero;

				// second half will be deployed from left side reversely
				for(int i=environmentItemList.Length/2; i<environmentItemList.Length; i++){
					environmentItemList[i].transform.localPosition = environmentItemLocalPositionList[i] - Vector3.right * moveDistance;

					// Subtracting Length/2 restarts the stagger at zero, so the night half lines
					// up with the day half's timing.
					Holoville.HOTween.HOTween.To(environmentItemList[i].transform, durationTime, 
						new Holoville.HOTween.TweenParms()
						           .Prop("localPosition", environmentItemLocalPositionList[i])
						           .Delay(moveDelayIntarval * (i - environmentItemList.Length/2) + moveShowDelay));
				}

				for(int i=0; i<nightTimeBackdropSpriteMask.Length; i++){

					// Each mask's alpha is forced to zero and then faded to the alpha at the same
					// index of nightTimeBackdropSpriteMaskAlpha; tempColor is only a scratch
					// value.
					tempColor = nightTimeBackdropSpriteMask[i].color;
					tempColor.a = 0f;
					nightTimeBackdropSpriteMask[i].color = tempColor;

					tempColor.a = nightTimeBackdropSpriteMaskAlpha[i];

					Holoville.HOTween.HOTween.To(nightTimeBackdropSpriteMask[i], durationTime, 
						new Holoville.HOTween.TweenParms()
								   .Prop("color", tempColor )
								   .Delay(moveShowDelay));
				}
			}else{

				nightTimeStateSpriteMask.scale = Vector3.one;

				// night environment item backdrop gradually changed from start to end of the list
				for(int i=environmentItemList.Length/2; i<environmentItemList.Length; i++){
					Holoville.HOTween.HOTween.To(environmentItemList[i].transform, durationTime, 
						new Holoville.HOTween.TweenParms()
								   .Prop("localPosition", environmentItemLocalPositionList[i] + Vector3.right * moveDistance)
						           .Delay(moveDelayIntarval * (i - environmentItemList.Length/2)));
				}

				for(int i=0; i<nightTimeBackdropSpriteMask.Length; i++){

					// Does the reverse of the show branch: it starts at the configured alpha and
					// fades to zero with no delay.
					tempColor = nightTimeBackdropSpriteMask[i].color;
					tempColor.a = nightTimeBackdropSpriteMaskAlpha[i];
					nightTimeBackdropSpriteMask[i].color = tempColor;

					tempColor.a = 0f;

					Holoville.HOTween.HOTween.To(nightTimeBackdropSpriteMask[i], durationTime, 
						new Holoville.HOTween.TweenParms()
								   .Prop("color", tempColor ));
				}
			}
		}
	}
	
	// locked environment item configure
	void OnEnvironmentItemClick(tk2dUIItem evt)
	{

		EnvironmentItem listEvt = null;
		int index = ClickEnvironmentItem(evt, out listEvt);

		// Ignores clicks that match no item and clicks on items that are still locked.
		if (listEvt == null || index < 0 || !listEvt.unlock) {
			return;
		}

		// enter scene, pass the Enum param of scene to configure the levels setting of meta level
		dataConfigure.LoadRacingScene(listEvt.sceneType, listEvt.timeType);
	}

	// locked event
	void OnEnvironmentLockButtonClick(tk2dUIItem evt)
	{
		// Passing the lock button as the source lets OnEnvironmentLockClick find the same item
		// again; because a yes action is given, both yes and no appear.
		Dialog.ShowDialog("Do you want to unlock this scene?", OnEnvironmentLockClick, null, evt);
	}

	// clicked the locked up when havent gotten the mission of this scene or enough coins
	void OnEnvironmentLockButtonClickCoinCheck(tk2dUIItem evt){
		EnvironmentItem listEvt = null;
		int index = ClickEnvironmentItem(evt, out listEvt);
		
		if (listEvt == null || index < 0) {
			return;
		}

		// Coins are checked here, before asking, and checked again in OnEnvironmentLockClick
		// before paying.
		if (dataConfigure.EnoughCoins(listEvt.lockitem.price)) {
			OnEnvironmentLockButtonClick(evt);
		} else {
			dataConfigure.ShowNoEnoughCoins();
		}

	}

	// do pay for the environment
	void OnEnvironmentLockClick(tk2dUIItem evt)
	{
		EnvironmentItem listEvt = null;
		int index = ClickEnvironmentItem(evt, out listEvt);
		
		if (listEvt == null || index < 0) {
			return;
		}
		
		// The clicked item unlocks at once, and its partner at index plus or minus Length/2
		// unlocks after one full transition and two unlock tweens; with 8 items, clicking index 5
		// also unlocks index 1.
		if( dataConfigure.EnoughCoins(listEvt.lockitem.price) ){
			//prmary environment item 
			StartCoroutine ( YieldUnlockEnvironment(index, 0f));

			if(index >= environmentItemList.Length/2){
					StartCoroutine ( YieldUnlockEnvironment(index - environmentItemList.Length/2,
					                                        ChangeEnvironmentTimeDuration() + listEvt.lockitem.unlockTweenTime * 2f));
			}else{
					StartCoroutine ( YieldUnlockEnvironment(index + environmentItemList.Length/2,
					                                        ChangeEnvironmentTimeDuration() + listEvt.lockitem.unlockTweenTime * 2f));
			}

			if (ConstDataConfigure.ShowAchievement && dataConfigure.achievementMenu != null) {
				dataConfigure.achievementMenu.DetectNewAchievement (AchievementType.SceneUnlock, (int)listEvt.sceneType);
				
				dataConfigure.SaveAchievement(ref dataConfigure.achievementMenu);
			}
				
			dataConfigure.PayCoins( listEvt.lockitem.price );
		}else{
			dataConfigure.ShowNoEnoughCoins();
		}
	}

	/// <summary>
	/// Example with unlockTweenTime 0.5 and a 1.4 s transition: the clicked item unlocks at 0 s and
	/// the view flips at 1.0 s. The partner unlocks at 2.4 s and the view flips back at 3.4 s.
	/// Input returns at 2.4 + 2.4 = 4.8 s, just as that last flip ends.
	/// </summary>
	public IEnumerator YieldUnlockEnvironment(int index, float delaySecond){

		yield return new WaitForSeconds(delaySecond);

		// Only the delayed partner call passes this test, since its delay exceeds two tween times;
		// the immediate call leaves the re-enable to it.
		if(delaySecond > environmentItemList[index].lockitem.unlockTweenTime * 2f){
			Invoke("ButtonEnable", ChangeEnvironmentTimeDuration() + environmentItemList[index].lockitem.unlockTweenTime * 2f);
		}
		ButtonDisable();

		environmentItemList[index].UnLock();

		Invoke("ChangeEnvironmentTime", environmentItemList[index].lockitem.unlockTweenTime * 2f);
		dataConfigure.SaveEnvironmentItemData(ref environmentItemList[index]);
	}

	// Judge Item List
	public int  ClickEnvironmentItem(tk2dUIItem evt, out EnvironmentItem listEvt){
		// Returns the first index whose item button or lock button is evt, and sets listEvt to
		// that item; when nothing matches it returns -1 and listEvt stays null.
		int itemListId = -1;
		
		listEvt = null;
		for (int i=0; i<environmentItemList.Length; i++) {
			if(evt == environmentItemList[i].button ||
				evt == environmentItemList[i].lockitem.lockButton){
				
				listEvt = environmentItemList[i];
				itemListId = i;
				return itemListId;
			}
		}

		return itemListId;
	}

	public void ButtonEnable(){
		ButtonToggle(true);
	}

	public void ButtonDisable(){
		ButtonToggle(false);
	}

	/// <summary>
	/// The setting button is not part of this set and keeps its current state.
	/// </summary>
	public void ButtonToggle( bool enableFlag ){
		// level select menu 
		backButton.enabled  = enableFlag;
		nextPageButton.enabled  = enableFlag;
		moreGamesButton.enabled = enableFlag;
		removeAdsButton.enabled = enableFlag;
		
		dataConfigure.SetGameCoinButtonEnable( enableFlag );

		for (int i=0; i < environmentItemList.Length; i++) {
			environmentItemList[i].button.enabled = enableFlag;
			environmentItemList[i].lockitem.lockButton.enabled = enableFlag;
		}
	}
}
