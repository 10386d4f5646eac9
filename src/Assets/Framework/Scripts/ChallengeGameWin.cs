/*
 * Plays a challenge win sequence. Hide first shrinks the stars, title, backdrops and achievement
 * button to zero. ShowTween then slides the notification text in, holds it, and slides it out.
 * When that ends, ShowTitile shows the backdrops and pops the title, then the stars. Every tween
 * ignores time scale. totalTweenTime adds up durations as each step is scheduled, and
 * GetTotalTweenTime adds further terms on top.
 */
using UnityEngine;
using Holoville.HOTween;

public class ChallengeGameWin : MonoBehaviour
{
	public tk2dSlicedSprite backdrop;
	
	public float notificationDurationTime;
	
	public float notificationTweenColorTime;
	public Color notificationTweenTargetColor;
	public Color notificationTweenNormalColor;
	
	public float notificationTweenPositionTime;
	public Vector3 notificationTwwenTargetPosition;
	public Vector3 notificationTwwenInitPosition;
	public tk2dTextMesh notification;
	
	public float twwenTitleTime = 0.3f;
	public Vector3 zoomInTitleScale = Vector3.one * 1.3f;
	public Vector3 zoomOutTitleScale = Vector3.one;
	public tk2dSprite winTitle;
	public tk2dSprite winTitleBackdrop;
	
	public float tweenStarsTime = 0.3f;
	public tk2dSprite[] stars;
	
	public float totalTweenTime;
	
	public AchievementButton achievementButton;

    public void Hide()
    {
        notification.color = notificationTweenTargetColor;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].scale = Vector3.zero;
        }
		
		winTitle.scale = Vector3.zero;
		backdrop.scale = Vector3.zero;
		winTitleBackdrop.scale = Vector3.zero;
		
		achievementButton.transform.localScale = Vector3.zero;
    }

    public void ShowTween()
    {
        totalTweenTime = 0;
        HOTween.Kill(notification.MyTransform);
        notification.MyTransform.localPosition = notificationTwwenInitPosition;
        HOTween.To(notification.MyTransform, notificationTweenPositionTime, new TweenParms().Prop("localPosition", notificationTwwenTargetPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        totalTweenTime += notificationTweenPositionTime;

        // The exit target is the target plus (target minus init), so the text travels on by the
        // same distance: init (0,10) and target (0,0) give (0,-10). The delay covers the slide-in
        // plus the hold.
        HOTween.To(notification.MyTransform, notificationTweenPositionTime, new TweenParms().Prop("localPosition", notificationTwwenTargetPosition - notificationTwwenInitPosition + notificationTwwenTargetPosition).Delay(notificationTweenPositionTime + notificationDurationTime).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(ShowTitile));

        notification.color = notificationTweenNormalColor;
        totalTweenTime += notificationTweenColorTime + notificationTweenColorTime;
    }
	
	private void ShowTitile(){
		HOTween.Kill(winTitle);
		backdrop.scale = Vector3.one;
		winTitleBackdrop.scale = Vector3.one;
		DataConfigure.Singleton ().PlaySound ("WinStar", 1f);
        HOTween.To(winTitle, twwenTitleTime, new TweenParms().Prop("scale", zoomInTitleScale).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        // Delayed by twwenTitleTime so it starts as the zoom-in ends, making the title grow and
        // then settle.
        HOTween.To(winTitle, twwenTitleTime, new TweenParms().Prop("scale", zoomOutTitleScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(twwenTitleTime));
		for(int i=0; i < stars.Length; i++){
			HOTween.Kill(stars[i]);
			// The stars wait for both title tweens (2 × twwenTitleTime), then grow and settle the
			// same way.
			HOTween.To(stars[i], tweenStarsTime, new TweenParms().Prop("scale", zoomInTitleScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(twwenTitleTime * 2f));
			HOTween.To(stars[i], tweenStarsTime, new TweenParms().Prop("scale", zoomOutTitleScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(twwenTitleTime * 2f + tweenStarsTime));
		}
        totalTweenTime += twwenTitleTime * 2f + tweenStarsTime * 2f;
    }

    public float GetTotalTweenTime()
    {
        // With the defaults of 0.3 for the title and star times, this adds
        // notificationDurationTime + 1.2 to the accumulated total.
        return totalTweenTime + notificationDurationTime + twwenTitleTime * 2f + tweenStarsTime * 2f;
    }
}
