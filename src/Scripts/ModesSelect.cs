/*
 * Runs a mode-selection carousel: mode buttons sit on a circle under modeList, which the player
 * spins about its Y axis by dragging horizontally. Update follows the drag, coasts after a quick
 * flick with decaying speed, or eases the ring to the nearest slot. CalculateModeIndex turns the
 * angle into currentModeIndex, and FreshModeIndex then updates the name, best scores, highlight
 * strip and tints. Clicks are dropped once a drag moves past clickMoveMinDistance. Locked modes
 * pass a coin check, a confirmation dialog and a second coin check before the item is unlocked,
 * saved and paid for, with buttons disabled during the unlock animation.
 */
using Holoville.HOTween;
using UnityEngine;
 
public class ModesSelect : MonoBehaviour {
	public DataConfigure dataConfigure;
	public HighScore highScoreMenu;
	public Camera UICamera;
 
	 
	public bool inTouch=false;
	public Vector3 beginPosition;
	public Vector3 preMousePosition;
	public Vector3 currentMousePosition;
	public float touchTime=0f;
	public float smouthMoveMinTime = 0.5f;
	public float smouthMoveMinPositionInterval=1f;
	public float movePositionInterval=0f;
	public float yRotationSpeed=0f;
	public float yRotationMinSpeed=0f;
	public float yRotationDrag=1f;

	public PropertyAccessor modeList;
	public PropertyAccessor lightStrip;
	Vector3 lishtStripLocalPosition;
	
	public int selectSpriteId;
	public int unselectSpriteId;
	
	public Color unSelectSpriteColor = Color.grey;
	public Color SelectSpriteColor = Color.clear;
	public Color tempSpriteColor = Color.clear;
	
	public Vector4 rotationButtnPositionLimit;
	
	public float radiu =4f;
	public float rotationInterval=60f;
	public float zoomInModeButtonMaxRotationOffset = 10f;
	public tk2dSprite[] modesSpriteList;
	public ModesSelectItem[] modesButtonList;
	public int currentModeIndex=0;

	public float distance=0.25f;

	public GameMode[] modeNameArray;
	public tk2dTextMesh modeNameText;
	public int position2DegreeScale=50;
	public string[] dayModeBestScores;
	public string[] nightModeBestScores;
	public Transform bestScoreTransform;
	public tk2dTextMesh dayBestScoreTextMesh;
	public tk2dTextMesh nightBestScoreTextMesh;

	public tk2dUIItem oneWayFourLaneModeButton;
 	public tk2dUIItem twoWayFourLaneModeButton;
 	public tk2dUIItem challengeModeButton;
 	public tk2dUIItem timeTrialModeButton;
 	public tk2dUIItem timeAttackModeButton;
 	public tk2dUIItem casualModeButton;
 	public tk2dUIItem backButton;
	 
	public bool ZoominModeButton=false; 
	public Vector3 zoomInLocalScale;
	public Vector3 zoomOutLocalScale;
	public float lerpRatio=0.1f;
	public bool clickAction = true;
	public float clickMoveMinDistance;
	public Vector3 clickMoveDistanceVector;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem removeAdsButton;
	public tk2dUIItem topTenButton;
	public tk2dUIItem achievementButton;
	public tk2dUIItem modeRotationButton;
	
	void Start () {
		dataConfigure = DataConfigure.Singleton();
		dataConfigure.currentUICamera = UICamera;
		// Both the mode button and the lock button of every item start and end drags, so the ring
		// can be spun from either. Each item's saved data is loaded into its array slot by ref.
		for(int i=0;i<modesButtonList.Length;i++){
			modesButtonList[i].button.OnClickUIItem+=OnButtonClick;
			modesButtonList[i].button.OnDown+=BeginRotationModeList;
			modesButtonList[i].button.OnRelease+=EndRotationModeList;
			
			modesButtonList[i].lockitem.lockButton.OnClickUIItem+=OnGameModeButtonClickCoinCheck;
			modesButtonList[i].lockitem.lockButton.OnDown+=BeginRotationModeList;
			modesButtonList[i].lockitem.lockButton.OnRelease+=EndRotationModeList;
			DataConfigure.Singleton().LoadModesSelectItemData(ref modesButtonList[i]);
		}
		// Resized to one entry per mode so modeNameArray[i] below always exists. Casual always
		// gets N/A, and a score of -1 means no record.
		if(nightModeBestScores.Length!=modeNameArray.Length){
			nightModeBestScores = new string[modeNameArray.Length];
		}
		HighScoreRecord highScoreRecord;
		for(int i=0;i<nightModeBestScores.Length;i++){
			if(modeNameArray[i]!=GameMode.Casual){
				highScoreRecord = dataConfigure.LoadBestScore(modeNameArray[i],TimeType.Night);
				if(highScoreRecord.score!=-1){	
					nightModeBestScores[i]=highScoreRecord.score.ToString();
				}else{
					nightModeBestScores[i]="N/A";
				}
			}else{
				nightModeBestScores[i]="N/A";
			}	
		}	
		
		if(dayModeBestScores.Length!=modeNameArray.Length){
			dayModeBestScores= new string[modeNameArray.Length];
		}
		for(int i=0;i<dayModeBestScores.Length;i++){
			if(modeNameArray[i]!=GameMode.Casual){
				highScoreRecord = dataConfigure.LoadBestScore(modeNameArray[i],TimeType.Day);
				if(highScoreRecord.score!=-1){	
					dayModeBestScores[i]=highScoreRecord.score.ToString();	
				}else{
					dayModeBestScores[i]="N/A";
				}
			}else{
				dayModeBestScores[i]="N/A";
			}
		}
		// Saved once so the strip keeps the same offset every time FreshModeIndex reparents it.
		lishtStripLocalPosition= lightStrip.MyTransform.localPosition;
		backButton.OnClickUIItem+=OnButtonClick;
		moreGamesButton.OnClickUIItem+=OnButtonClick;
		removeAdsButton.OnClickUIItem+=OnButtonClick;
		topTenButton.OnClickUIItem+=OnButtonClick;
		achievementButton.OnClickUIItem+=OnButtonClick;
		clickAction = true;
		 
		modeRotationButton.OnDown+=BeginRotationModeList;
		modeRotationButton.OnRelease+=EndRotationModeList;
		FreshModeIndex(currentModeIndex);
		// Snapping takes over once the coasting speed falls below position2DegreeScale degrees per
		// second; with a scale of 50, a flick coasts until it drops under 50°/s.
		yRotationMinSpeed = position2DegreeScale;
	}
	 
	public void SetModeButtonsPosition(){
		for(int i=0;i<modesButtonList.Length;i++){
			// Pushes each button out to distance radiu along its current direction from the ring
			// centre, keeping its angle; (0,0,-2) with radiu 4 becomes (0,0,-4).
			modesButtonList[i].MyTransform.localPosition = modesButtonList[i].MyTransform.localPosition.normalized*radiu;
		}
		modesButtonList[currentModeIndex].MyTransform.localScale = zoomInLocalScale;
	}
	 
  	public void BeginRotationModeList () {
		beginPosition =  UICamera.ScreenToWorldPoint (Input.mousePosition);
		// The Vector4 holds x min, x max, y min and y max in world space; a press outside it
		// leaves inTouch false, so no drag starts. Inside it, the velocities are cleared so a
		// press stops any coasting.
		if(beginPosition.x>rotationButtnPositionLimit.x)
		if(beginPosition.x<rotationButtnPositionLimit.y)
		if(beginPosition.y>rotationButtnPositionLimit.z)
		if(beginPosition.y<rotationButtnPositionLimit.w){
			inTouch = true;
			 
			preMousePosition = beginPosition;
			touchTime =0;
			modeList.XVelocity=0f;
			yRotationSpeed=0f;
		}
	}
	
	public void EndRotationModeList () {
		clickAction = true;
		inTouch  = false;
		// A release under smouthMoveMinTime seconds after a net horizontal move larger than
		// smouthMoveMinPositionInterval counts as a flick. For example, 2 units in 0.3 s with
		// scale 50 gives -100°/s, the same sign Update uses for dragging. Otherwise the index is
		// recomputed and Update snaps.
		if(touchTime<smouthMoveMinTime && Mathf.Abs(movePositionInterval)>smouthMoveMinPositionInterval){		
			modeList.XVelocity=0f;
			modeList.ZVelocity=0f;
			yRotationSpeed =-movePositionInterval*position2DegreeScale ;
		}else{
			CalculateModeIndex();
		}
	} 
	
	void Update(){ 
		if(inTouch){
			touchTime +=Time.deltaTime;
			currentMousePosition =  UICamera.ScreenToWorldPoint (Input.mousePosition);
			// Each world unit of horizontal pointer motion turns the ring by position2DegreeScale
			// degrees, in the opposite sign.
			modeList.YLocalRotation -=(currentMousePosition.x-preMousePosition.x)*position2DegreeScale; 
			preMousePosition = currentMousePosition;
			// Net displacement from the press point, read by EndRotationModeList to detect a
			// flick.
			movePositionInterval = currentMousePosition.x-beginPosition.x;
			CalculateModeIndex();
			// Once the pointer strays beyond clickMoveMinDistance from the press point,
			// clickAction stays false until release, so the click ending a drag does not select a
			// mode.
			clickMoveDistanceVector = currentMousePosition-beginPosition;
			if(clickMoveDistanceVector.magnitude>clickMoveMinDistance){
				clickAction = false;
			}
		}else if(Mathf.Abs(yRotationSpeed)<yRotationMinSpeed){
			// Snapping aims at currentModeIndex*rotationInterval by the short way round.
			// CalculateModeIndex keeps the angle in [0,360), so at 350° with index 0 the target
			// becomes 360° rather than 0°, and the ring moves up 10° and wraps instead of turning
			// back 350°.
			if(modeList.YLocalRotation-currentModeIndex*rotationInterval>180f){
				modeList.YLocalRotation = Mathf.MoveTowards(modeList.YLocalRotation,currentModeIndex*rotationInterval+360f,position2DegreeScale*Time.deltaTime);
			}else  if(modeList.YLocalRotation-currentModeIndex*rotationInterval<-180f){
				modeList.YLocalRotation = Mathf.MoveTowards(modeList.YLocalRotation,currentModeIndex*rotationInterval-360f,position2DegreeScale*Time.deltaTime);
			}else{
				modeList.YLocalRotation = Mathf.MoveTowards(modeList.YLocalRotation,currentModeIndex*rotationInterval,position2DegreeScale*Time.deltaTime);
			}
			yRotationSpeed=0f;
			CalculateModeIndex();
		}else{
			// While coasting, the speed drops each second by the larger of yRotationDrag and half
			// its own magnitude, so fast spins slow quickly and slow ones by at least
			// yRotationDrag.
			modeList.YLocalRotation +=yRotationSpeed*Time.deltaTime; 
			yRotationSpeed=Mathf.MoveTowards(yRotationSpeed,0f,Mathf.Max(yRotationDrag,Mathf.Abs(yRotationSpeed)/2f)*Time.deltaTime); 
			CalculateModeIndex();
			ZoominModeButton=false;
		}
		// Buttons zoom only while the ring is settled; during drags and coasting all of them
		// shrink and the best-score panel hides.
		if(!inTouch && Mathf.Abs(yRotationSpeed)<yRotationMinSpeed){
			ZoomInCurrent();
		}else{
			ZoomOutAll();
		}
	}
	 
	
	void ZoomInCurrent(){ 
		Vector3 targetLocalScale = zoomOutLocalScale;
		for(int i=0;i<modesButtonList.Length;i++){
			// Buttons within distance of world z = -radiu scale linearly, from zoomOutLocalScale
			// at z = -(radiu-distance) to zoomInLocalScale at z = -radiu. With radiu 4, distance
			// 0.25 and z = -3.875, the target is the midpoint. Lerping by lerpRatio*deltaTime
			// eases toward that target.
			if(modesButtonList[i].transform.position.z<-(radiu-distance)){
				targetLocalScale = Mathf.Abs(modesButtonList[i].transform.position.z+(radiu-distance))*((zoomInLocalScale-zoomOutLocalScale)/distance)+zoomOutLocalScale;
				modesButtonList[i].MyTransform.localScale = Vector3.Lerp(modesButtonList[i].MyTransform.localScale,targetLocalScale,lerpRatio*Time.deltaTime);
			}else{
				modesButtonList[i].MyTransform.localScale = zoomOutLocalScale;
			}
		}
		// Casual has no best score, so the panel is not grown for it.
		if(modeNameArray[currentModeIndex]!=GameMode.Casual){
			bestScoreTransform.localScale = Vector3.Lerp(bestScoreTransform.localScale,Vector3.one,lerpRatio*3f*Time.deltaTime);
		}
	}
	
	public void ZoomOutAll(){ 
		for(int i=0;i<modesButtonList.Length;i++){
			modesButtonList[i].MyTransform.localScale = Vector3.Lerp(modesButtonList[i].MyTransform.localScale,zoomOutLocalScale,lerpRatio*Time.deltaTime);
		}
		bestScoreTransform.localScale = Vector3.Lerp(bestScoreTransform.localScale,Vector3.zero,lerpRatio*3f*Time.deltaTime);
	}
	
	public void CalculateModeIndex(){
		// Wraps the angle into [0,360) and rounds to the nearest slot. With rotationInterval 60,
		// 100° floors to 1 and, being past 90°, becomes 2; exactly 90° stays 1. Rounding past the
		// last slot (340° with six buttons gives 6) wraps to 0.
		modeList.YLocalRotation = Mathf.Repeat(modeList.YLocalRotation,360f);
		int newIndex = Mathf.FloorToInt(modeList.YLocalRotation/rotationInterval );
		if( modeList.YLocalRotation>((newIndex+0.5f)*rotationInterval)){
			newIndex+=1;
		}
		currentModeIndex = newIndex;
		if(currentModeIndex>=modesButtonList.Length){
			currentModeIndex = 0;
		}
		FreshModeIndex(currentModeIndex);
	}
	
	public void FreshModeIndex(int index){
		Debug.Log("mode index"+index);
		modeNameText.text	 = modeNameArray[currentModeIndex].ToString();
		// PlayerPrefs.GetInt returns 0 for a missing key, so a mode with no record shows 0 here.
		dayBestScoreTextMesh.text =PlayerPrefs.GetInt("hsmode"+ modeNameArray[currentModeIndex].ToString()+"Day").ToString();
		nightBestScoreTextMesh.text = PlayerPrefs.GetInt("hsmode"+ modeNameArray[currentModeIndex].ToString()+"Night").ToString();
		// The strip is reparented under the selected button and its saved local pose reapplied, so
		// it turns with that button.
		lightStrip.MyTransform.parent =modesButtonList[index].MyTransform;
		lightStrip.MyTransform.localPosition = lishtStripLocalPosition;
		lightStrip.MyTransform.localRotation= Quaternion.identity;
		lightStrip.MyTransform.localScale= Vector3.one;
		for(int i=0;i<modesSpriteList.Length;i++){
			// Each sprite is tinted by world z, from SelectSpriteColor at z = -radiu to
			// unSelectSpriteColor at z = +radiu; z = 0 gives the halfway mix. The same index
			// disables modesButtonList[i], so the two arrays must be parallel, with the sprite
			// list no longer than the button list. Only the selected item is then re-enabled and
			// given the full select colour.
			tempSpriteColor = SelectSpriteColor+(unSelectSpriteColor-SelectSpriteColor)/(radiu*2f)*Mathf.Abs(modesSpriteList[i].ZPosition+radiu);
			modesSpriteList[i].color = tempSpriteColor;
			modesButtonList[i].enabled = false;
		}
		modesButtonList[ index].enabled= true;
		modesSpriteList[index].color = SelectSpriteColor;
	}
	 
	public void OnModeButtonDown(tk2dUIItem evt){
		if(evt == oneWayFourLaneModeButton ||evt == twoWayFourLaneModeButton ||evt == challengeModeButton ||evt == timeTrialModeButton ||evt == timeAttackModeButton ||evt == casualModeButton ){
			BeginRotationModeList();		
		}
	}
	
	public void OnModeButtonUp(tk2dUIItem evt){
		if(evt == oneWayFourLaneModeButton ||evt == twoWayFourLaneModeButton ||evt == challengeModeButton ||evt == timeTrialModeButton ||evt == timeAttackModeButton ||evt == casualModeButton ){
			EndRotationModeList();
		}
	}
	
	void OnButtonClick(tk2dUIItem evt){
		// Ignores a click that ends a drag; otherwise each fixed mode button maps to a game mode
		// and road type.
		if(!clickAction)
			return;
		if(evt == oneWayFourLaneModeButton){
			OnModeSelect(GameMode.OneWayFourLane,RoadType.Unidirection);
		}else if(evt == twoWayFourLaneModeButton){
			OnModeSelect(GameMode.TwoWayFourLane,RoadType.Bidirection);
		}else if(evt == challengeModeButton){
			OnModeSelect(GameMode.Challenge,RoadType.Unidirection);
		}else if(evt == timeTrialModeButton){
			OnModeSelect(GameMode.TimeTrial,RoadType.Unidirection);
		}else if(evt == timeAttackModeButton){
			OnModeSelect(GameMode.TimeAttack,RoadType.Bidirection);
		}else if(evt == casualModeButton){
			OnModeSelect(GameMode.Casual,RoadType.Unidirection);
		}else if(evt == backButton){
			dataConfigure.LoadGarageScene();
		}else if(evt == moreGamesButton){
			dataConfigure.MoreGames();
		}else if(evt == removeAdsButton){
			dataConfigure.ShowStore();
		}else if(evt == topTenButton){
			dataConfigure.ShowHighScore(modeNameArray[currentModeIndex],-1);
		}else if(evt == achievementButton){
			Debug.Log("achievementButton"+Time.time);
		}
	}
	
	public void OnModeSelect(GameMode targetGameMode,RoadType targetRoadType){
		dataConfigure.SetGameMode(targetGameMode,targetRoadType);
		dataConfigure.LoadEnvironmentSelectScene();
	 	ButtonDisable();
	}
	

	
	void OnGameModeLockButtonClick(tk2dUIItem evt){
		Dialog.ShowDialog("Do you want to unlock this mode?",OnGameModeLockClick,null,evt);
	}
	
	/// <summary>
	/// This first coin check happens before the dialog; evt is passed through the dialog so
	/// OnGameModeLockClick can find the same item.
	/// </summary>
	void OnGameModeButtonClickCoinCheck(tk2dUIItem evt){
		if(!clickAction)
			return;
		ModesSelectItem listEvt;
		int index = ClickGameModeItem(evt,out listEvt);
		if(listEvt==null){
			return;
		}
		if(index<0){
			return;
		}
		if(DataConfigure.Singleton().EnoughCoins(listEvt.lockitem.price)){
			OnGameModeLockButtonClick( evt);
		}else{
			dataConfigure.ShowNoEnoughCoins();
		}
	}
	
	/// <summary>
	/// Runs when the dialog is confirmed, so the coin check is repeated at that later moment.
	/// </summary>
	void OnGameModeLockClick(tk2dUIItem evt){
		ModesSelectItem listEvt;
		int index = ClickGameModeItem(evt,out listEvt);
		if(listEvt==null){
			return;
		}
		if(index<0){
			return;
		}
		if(DataConfigure.Singleton().EnoughCoins(listEvt.lockitem.price)){	
			this.ButtonDisable();
			// Buttons stay disabled for twice unlockTweenTime, the same span
			// LockedItem.TweenUnlock waits before calling Unlock.
			Invoke("ButtonEnable",modesButtonList[index].lockitem.unlockTweenTime*2f);
			modesButtonList[index].UnLock();
			if(ConstDataConfigure.ShowAchievement && dataConfigure.achievementMenu!=null){
				dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.ModeUnlock,(int)modeNameArray[index]);
				dataConfigure.SaveAchievement(ref dataConfigure.achievementMenu);
			}
			// The unlock state is saved before the coins are paid.
			DataConfigure.Singleton().SaveModesSelectItemData(ref modesButtonList[index]);
			DataConfigure.Singleton().PayCoins( listEvt.lockitem.price,true,true);
		}else{
			dataConfigure.ShowNoEnoughCoins();
		}
	}
	
	/// <summary>
	/// Returns the index of the first item whose mode or lock button is evt, with that item via
	/// out; -1 and null when none matches.
	/// </summary>
	public int ClickGameModeItem(tk2dUIItem evt,out ModesSelectItem listEvt){ 
		int index = -1;
		listEvt=null;
		for(int i=0;i<modesButtonList.Length;i++){
			if(evt == modesButtonList[i].button || evt == modesButtonList[i].lockitem.lockButton){
				listEvt = modesButtonList[i];
				index =  i;
			 return index;
			}
		}
		 return index;
	}
	
	public void ButtonEnable(){
		ButtonToggle(true);
	}	
	
	public void ButtonDisable(){
		ButtonToggle(false);
	}	
	
	/// <summary>
	/// Switches every menu input and the coin button together, so ButtonEnable exactly undoes
	/// ButtonDisable.
	/// </summary>
	public void ButtonToggle(bool enableFlag){
		topTenButton.enabled=enableFlag;
		moreGamesButton.enabled=enableFlag;
		removeAdsButton.enabled=enableFlag;
		backButton.enabled=enableFlag;
		achievementButton.enabled=enableFlag;
		modeRotationButton.enabled=enableFlag;
		dataConfigure.SetGameCoinButtonEnable(enableFlag);
		for(int i=0;i<modesButtonList.Length;i++){
			modesButtonList[i].button.enabled=enableFlag;
			modesButtonList[i].lockitem.lockButton.enabled=enableFlag;
		}
	}
	 
}
