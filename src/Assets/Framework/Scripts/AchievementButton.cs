/*
 * Shows a pulsing dot on the achievement button while the achievement menu has new records, and
 * opens the achievements view on click. Start hides the dot and defers the first check to Fresh,
 * which also registers this button with the menu.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AchievementButton : MonoBehaviour
{
	public DataConfigure dataConfigure;
	public tk2dSprite dot;
	public float tweenTime = 0.3f;
	public Vector3 zoomInScale = Vector3.one;
	public Vector3 zoomOutScale = Vector3.one * 1.2f;

	public tk2dUIItem button;
	
	public void Start ()
	{
		button.OnClickUIItem += OnButtonClick;
		dot.scale = Vector3.zero;
		// Tweening zoomInScale to its own value changes nothing, so this 0.02 s tween acts only as
		// a timer that calls Fresh, even while time is paused.
		HOTween.To (this, 0.02f, new TweenParms ().Prop ("zoomInScale", zoomInScale).UpdateType (UpdateType.TimeScaleIndependentUpdate).OnComplete (Fresh));
	}
	
	public void Fresh ()
	{
		if(dataConfigure == null){
			dataConfigure = DataConfigure.Singleton ();
		}
		
		if (dataConfigure.achievementMenu != null) {
			dataConfigure.achievementMenu.achievementButton = this;
			if (dataConfigure.achievementMenu.newAchievementRecordList.Count > 0) {
				HOTween.Kill (dot);
				dot.scale = zoomOutScale;
				// Loops(-1) repeats forever, swinging the dot between zoomOutScale and
				// zoomInScale.
				HOTween.To (dot, tweenTime, new TweenParms().Prop("scale",zoomInScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Loops(-1, LoopType.YoyoInverse));
			} else {
				HOTween.Kill (dot);
				dot.scale = Vector3.zero;
			}
		} else {
			HOTween.Kill (dot);
			dot.scale = Vector3.zero;
		}
	}
	
	public void OnButtonClick (tk2dUIItem evt)
	{
		Destroy(GameObject.Find("housead"));
		
		if (evt == button) {
			if(dataConfigure == null){
				dataConfigure = DataConfigure.Singleton ();
			}
			
			dataConfigure.ShowAchievement ();
		}
	}
}
