/*
 * Runs an options screen with two parts. Three control-type buttons each set a mode through
 * dataConfigure, save it, and move one shared check sprite under the chosen button. Two sliders,
 * for sound and music, turn a mask's world x between two limits into a value from 0 to 1. Pressing
 * a slider sets a flag in ConstDataConfigure, Update then follows the pointer each frame while
 * that flag is set, and releasing clears the flag and saves.
 */
using UnityEngine;

public class Options:MonoBehaviour {

	public DataConfigure dataConfigure;
	public Camera UICamera;

	public tk2dUIItem controlTypeAllButton;
	public tk2dUIItem controlTypeButtonsAndGravity;
	public tk2dUIItem controlTypeAutoAcceleration;
	public tk2dTiledSprite controlTypeCheck;
	/// <summary>
	/// Local offset applied to the check after it is reparented under a button.
	/// </summary>
	public Vector3 controlTypeCheckLocalPosition;
	
	public tk2dUIItem soundButton;
	/// <summary>
	/// x is the world x for value 0 and y the world x for value 1; the mapping divides by y minus
	/// x, so the two must differ.
	/// </summary>
	public Vector2 soundTilePositionLimit;
	public Transform soundTileMask;
	
	public tk2dUIItem musicButton;
	public Vector2 musicTilePositionLimit;
	public Transform musicTileMask;

	/// <summary>
	/// Scratch vector shared by both sliders; only its x changes while dragging, so y and z come
	/// from the mask that was pressed.
	/// </summary>
	public Vector3 tileMaskLocalPosition;
	public Vector3 mousePostiion;

	void Start(){
		controlTypeAllButton.OnClickUIItem += OnButtonClick;
		controlTypeButtonsAndGravity.OnClickUIItem += OnButtonClick;
		controlTypeAutoAcceleration.OnClickUIItem += OnButtonClick;

		soundButton.OnDownUIItem += OnButtnDown;
		soundButton.OnReleaseUIItem += onButtonUP;
		musicButton.OnDownUIItem += OnButtnDown;
		musicButton.OnReleaseUIItem += onButtonUP;
	}

	public void InitControlTypeCheck(){
		ShowControlTypeCheck();
		dataConfigure.SetControlType(ConstDataConfigure.currentControlType);
	}

	public void InitSoundAndMusic(){

		#region init sound&music value
		ConstDataConfigure.LoadOptions();
		tileMaskLocalPosition = soundTileMask.position;
		// Example: limits (-1, 3) and soundValue 0.25 give x = -1 + 4 × 0.25 = 0.
		tileMaskLocalPosition.x = soundTilePositionLimit.x + (soundTilePositionLimit.y - soundTilePositionLimit.x) * ConstDataConfigure.soundValue;
		soundTileMask.position = tileMaskLocalPosition;
		
		tileMaskLocalPosition = musicTileMask.position;
		tileMaskLocalPosition.x = musicTilePositionLimit.x + (musicTilePositionLimit.y - musicTilePositionLimit.x) * ConstDataConfigure.musicValue;
		musicTileMask.position = tileMaskLocalPosition;
		#endregion
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt == controlTypeAllButton){
			dataConfigure.SetControlType(ControlType.AllButtons);
			ConstDataConfigure.SaveOptions();
			
			ShowControlTypeCheck(evt);
		}else if(evt == controlTypeButtonsAndGravity){
			dataConfigure.SetControlType(ControlType.ButtonsAndGravity);
			ConstDataConfigure.SaveOptions();
			
			ShowControlTypeCheck(evt);
		}else if(evt == controlTypeAutoAcceleration){
			dataConfigure.SetControlType(ControlType.AutoAcceleration);
			ConstDataConfigure.SaveOptions();
			
			ShowControlTypeCheck(evt);
		}
	}

	public void ShowControlTypeCheck(tk2dUIItem evt){
		// Parenting ties the check to the button, and resetting local position and scale makes it
		// sit the same way on each button.
		controlTypeCheck.transform.parent = evt.transform;
		controlTypeCheck.transform.localPosition = controlTypeCheckLocalPosition;
		controlTypeCheck.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// If the stored type matches none of the three, the check is left where it is.
	/// </summary>
	public void ShowControlTypeCheck(){
		if(ConstDataConfigure.currentControlType == ControlType.AllButtons){
			ShowControlTypeCheck(controlTypeAllButton);
		}else if(ConstDataConfigure.currentControlType == ControlType.ButtonsAndGravity){
			ShowControlTypeCheck(controlTypeButtonsAndGravity);
		}else if(ConstDataConfigure.currentControlType == ControlType.AutoAcceleration){
			ShowControlTypeCheck(controlTypeAutoAcceleration);
		}
	}

	public void OnButtnDown(tk2dUIItem evt){
		if(evt == soundButton){
			// Copying the mask's own position here matters because the scratch vector is shared
			// with the music slider.
			tileMaskLocalPosition = soundTileMask.position;

			ConstDataConfigure.updateSoundValue = true;
		}else if(evt == musicButton){
			tileMaskLocalPosition = musicTileMask.position;

			ConstDataConfigure.updateMusicValue = true;
		}
	}
	public void onButtonUP(tk2dUIItem evt){
		if(evt == soundButton){
			ConstDataConfigure.updateSoundValue = false;
			
			// Saving once on release avoids a save on every frame of the drag.
			ConstDataConfigure.SaveOptions();
		}else if(evt == musicButton){
			ConstDataConfigure.updateMusicValue = false;

			ConstDataConfigure.SaveOptions();
		}
	}

	void Update(){
		if(ConstDataConfigure.updateSoundValue){
			mousePostiion = UICamera.ScreenToWorldPoint(Input.mousePosition);
			// Clamping keeps the value between 0 and 1; with limits (-1, 3), a pointer at x = 5
			// gives x = 3 and a value of 1.
			tileMaskLocalPosition.x = Mathf.Clamp(mousePostiion.x, soundTilePositionLimit.x, soundTilePositionLimit.y);
			soundTileMask.position = tileMaskLocalPosition;
			
			ConstDataConfigure.soundValue = (tileMaskLocalPosition.x - soundTilePositionLimit.x)/(soundTilePositionLimit.y - soundTilePositionLimit.x);
		}

		if(ConstDataConfigure.updateMusicValue){
			mousePostiion = UICamera.ScreenToWorldPoint(Input.mousePosition);
			tileMaskLocalPosition.x = Mathf.Clamp(mousePostiion.x, musicTilePositionLimit.x, musicTilePositionLimit.y);
			musicTileMask.position = tileMaskLocalPosition;
			
			ConstDataConfigure.musicValue = (tileMaskLocalPosition.x - musicTilePositionLimit.x)/(musicTilePositionLimit.y - musicTilePositionLimit.x);
		}
	}
}
