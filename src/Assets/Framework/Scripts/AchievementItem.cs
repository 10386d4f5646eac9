/*
 * Shows one achievement row. FillInfo copies an AchievementRecord's name, description and coin
 * award into tk2d text meshes, formats the progress text by condition type, and picks one of three
 * looks from completeFlag and hasGetFlag. BeginTweenNewAchievement then plays a chained HOTween
 * sequence for a completed but unclaimed achievement: the frame scales, the coin text rises, the
 * coins fade, and the awarded and has-get stamps pop in. Each step's Delay is the running sum of
 * the earlier durations. The coins are credited through dataConfigure when the rise starts, and
 * the last tween settles the row into the has-get look. FillInfo must run before the tween, which
 * reads record.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class AchievementItem : PropertyAccessor
{
	public DataConfigure dataConfigure;
	public Achievement achievement;
	public AchievementRecord record;
	public Color remainColor;
	public Color hasGetColor;
	public Color newAchievementColor;
	
	public tk2dTextMesh nameText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh conditionDescriptionText;
	public float currentConditionValue;
	public string distanceUnitStr;
	public string timeUnitStr;
	
	public float tweenFrameScaleTime = 0.3f;
	public Vector3 tweenTargetFrameScale = Vector3.one;
	public float tweenAwardCoinsLocalYPositionTime;
	public float tweenTargetAwardCoinsLocalYPosition;
	public float normalAwardCoinsLocalYPosition;
	public float tweenEndDelayTime = 0.5f;
	public float tweenAwardCoinsColorTime;
	public Color tweenTargetAwardCoinsColor;
	public Color normalAwardCoinsColor;
	public tk2dTextMesh awardCoinsText;
	public tk2dSprite coinSprite;
	
	public Vector3 tweenInitFrameScale;
	public tk2dSprite frameSprite;
	
	public float tweenHasGetScaleTime;
	public Vector3 tweenInitHasGetScale;
	public Vector3 normalHasGetScale;
	public tk2dSprite hasGetSprite;
	
	public float tweenAwardedScaleTime;
	public Vector3 tweenInitAwardedScale;
	public Vector3 normalAwardedScale;
	public tk2dSprite awardedSprite;

    /// <summary>
    /// currentValue is the player's progress toward record.conditionValue and only changes the text
    /// for Count, Score, Distance and Time. In every state the description text is shrunk to zero
    /// scale at the end, so only the name and condition text show.
    /// </summary>
    public void FillInfo (AchievementRecord recordInfo, float currentValue = 0) {
        record = recordInfo;
        currentConditionValue = currentValue;
        nameText.text = record.name;
        descriptionText.text = record.description;
        awardCoinsText.text = record.awardCoins.ToString ();
        FillConditionInfo ();
        if (record.completeFlag) {
            if (record.hasGetFlag) {
                SetHasGet ();
            } else {
                SetNewAchievement ();
            }
        } else {
            SetRemain ();
        }
        descriptionText.scale = Vector3.zero;
    }

    /// <summary>
    /// Branch order matters: a description containing "first" is shown as is before valueType is
    /// checked. Progress values are clamped. Against a condition of 1000, a current value of 1250.7
    /// shows "1000/1000" and 420.9 shows "420/1000". Distance and Time also append their unit
    /// string.
    /// </summary>
    private void FillConditionInfo () {
        if (record.conditionDescription.Contains("first"))
        {
            conditionDescriptionText.text = record.conditionDescription;
        }
        else if (record.valueType == AchievementConditionValueType.Event) {
            conditionDescriptionText.text = record.conditionDescription;
        } else if (record.valueType == AchievementConditionValueType.Count) {
            // A completed Count achievement shows its description instead of a fraction.
            if (record.completeFlag) {
                conditionDescriptionText.text = record.conditionDescription;
            } else {
                if (currentConditionValue >= record.conditionValue) {
                    conditionDescriptionText.text = Mathf.Floor (record.conditionValue).ToString () + "/" + Mathf.Floor (record.conditionValue).ToString ("f0");
                } else {
                    conditionDescriptionText.text = Mathf.Floor (currentConditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0");
                }
            }
        } else if (record.valueType == AchievementConditionValueType.Score) {
            if (currentConditionValue >= record.conditionValue) {
                conditionDescriptionText.text = Mathf.Floor (record.conditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0");
            } else {
                conditionDescriptionText.text = Mathf.Floor (currentConditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0");
            }
        } else if (record.valueType == AchievementConditionValueType.Distance) {
            if (currentConditionValue >= record.conditionValue) {
                conditionDescriptionText.text = Mathf.Floor (record.conditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0") + distanceUnitStr;
            } else {
                conditionDescriptionText.text = Mathf.Floor (currentConditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0") + distanceUnitStr;
            }
        } else if (record.valueType == AchievementConditionValueType.Time) {
            if (currentConditionValue >= record.conditionValue) {
                conditionDescriptionText.text = Mathf.Floor (record.conditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0") + timeUnitStr;
            } else {
                conditionDescriptionText.text = Mathf.Floor (currentConditionValue).ToString ("f0") + "/" + Mathf.Floor (record.conditionValue).ToString ("f0") + timeUnitStr;
            }
        }else if(record.valueType == AchievementConditionValueType.TimeLimit){
			// TimeLimit shows the description with every "<=" replaced by "#".
			conditionDescriptionText.text = record.conditionDescription.Replace("<=", "#");
		}
    }

    /// <summary>
    /// This is the claimed look and the end state of the claim animation. It hides the frame, coin
    /// text and coin icon and shows both stamps at their normal scale.
    /// </summary>
    public void SetHasGet () {
        nameText.color = hasGetColor;
        descriptionText.color = hasGetColor;
        conditionDescriptionText.color = hasGetColor;
        frameSprite.scale = Vector3.zero;
        awardCoinsText.scale = Vector3.zero;
        coinSprite.scale = Vector3.zero;
        awardedSprite.scale = normalAwardedScale;
        hasGetSprite.scale = normalHasGetScale;
    }

    /// <summary>
    /// The remain and new-achievement looks differ only in color. Both hide the frame and stamps
    /// and show the coins at unit scale.
    /// </summary>
    public void SetRemain () {
        nameText.color = remainColor;
        descriptionText.color = remainColor;
        conditionDescriptionText.color = remainColor;
        frameSprite.scale = Vector3.zero;
        awardCoinsText.scale = Vector3.one;
        coinSprite.scale = Vector3.one;
        awardedSprite.scale = Vector3.zero;
        hasGetSprite.scale = Vector3.zero;
    }

    public void SetNewAchievement () {
        nameText.color = newAchievementColor;
        descriptionText.color = newAchievementColor;
        conditionDescriptionText.color = newAchievementColor;
        frameSprite.scale = Vector3.zero;
        awardCoinsText.scale = Vector3.one;
        coinSprite.scale = Vector3.one;
        awardedSprite.scale = Vector3.zero;
        hasGetSprite.scale = Vector3.zero;
    }

    /// <summary>
    /// Adds up all configured durations, including tweenEndDelayTime, which no tween in
    /// BeginTweenNewAchievement waits on.
    /// </summary>
    public float GetAllTweenTime () {
        return tweenFrameScaleTime + tweenAwardCoinsLocalYPositionTime + tweenAwardCoinsColorTime + tweenAwardedScaleTime + tweenHasGetScaleTime + tweenEndDelayTime;
    }

    public void BeginTweenNewAchievement () {
        // Set before any tween runs, so the record already counts as claimed while the animation
        // plays.
        record.hasGetFlag = true;
        // The running start offset. With frame 0.3, rise 0.4 and color 0.2, the rise starts at
        // 0.3, the fades at 0.7 and the awarded stamp snap at 0.9.
        float totalTime = 0;
        // Each target is killed before new tweens are added so older tweens on it don't fight over
        // the same property.
        HOTween.Kill (frameSprite);
        frameSprite.scale = tweenInitFrameScale;
        HOTween.To (frameSprite, tweenFrameScaleTime, new TweenParms ().Prop ("scale", tweenTargetFrameScale).UpdateType (UpdateType.TimeScaleIndependentUpdate));
        totalTime += tweenFrameScaleTime;

        HOTween.Kill (awardCoinsText);
        // OnPlay calls PlayCoinSound when this delayed rise begins, and that call credits the
        // coins.
        HOTween.To (awardCoinsText, tweenAwardCoinsLocalYPositionTime, new TweenParms ().Prop ("YLocalPosition", tweenTargetAwardCoinsLocalYPosition).Delay (totalTime).UpdateType (UpdateType.TimeScaleIndependentUpdate).OnPlay (PlayCoinSound));
        totalTime += tweenAwardCoinsLocalYPositionTime;

        // No Kill precedes this tween on awardCoinsText, since a Kill would remove the rise tween
        // just added.
        HOTween.To (awardCoinsText, tweenAwardCoinsColorTime, new TweenParms ().Prop ("color", tweenTargetAwardCoinsColor).Delay (totalTime).UpdateType (UpdateType.TimeScaleIndependentUpdate));
        HOTween.Kill (coinSprite);
        HOTween.To (coinSprite, tweenAwardCoinsColorTime, new TweenParms ().Prop ("color", tweenTargetAwardCoinsColor).Delay (totalTime).UpdateType (UpdateType.TimeScaleIndependentUpdate));
        totalTime += tweenAwardCoinsColorTime;

        HOTween.Kill (awardedSprite);
        // A 0.01s tween snaps the stamp to its start scale. The real pop starts 0.02s later, so
        // the snap has finished by then.
        HOTween.To (awardedSprite, 0.01f, new TweenParms ().Prop ("scale", tweenInitAwardedScale).UpdateType (UpdateType.TimeScaleIndependentUpdate).Delay (totalTime));
        HOTween.To (awardedSprite, tweenAwardedScaleTime, new TweenParms ().Prop ("scale", normalAwardedScale).UpdateType (UpdateType.TimeScaleIndependentUpdate).Delay (totalTime + 0.02f).OnComplete (PlaySealSound));
        totalTime += tweenAwardedScaleTime + 0.02f;

        HOTween.Kill (hasGetSprite);
        HOTween.To (hasGetSprite, 0.01f, new TweenParms ().Prop ("scale", tweenInitHasGetScale).Delay (totalTime).UpdateType (UpdateType.TimeScaleIndependentUpdate));
        // On completion it calls EndTwenNewAchievement, which applies the has-get look.
        HOTween.To (hasGetSprite, tweenHasGetScaleTime, new TweenParms ().Prop ("scale", normalHasGetScale).Delay (totalTime + 0.02f).UpdateType (UpdateType.TimeScaleIndependentUpdate).OnComplete (EndTwenNewAchievement));
    }

    public void PlayCoinSound () {
        // Credits record.awardCoins through DataConfigure. Within this class it runs only from the
        // rise tween's OnPlay.
        dataConfigure.GainCoins (record.awardCoins, true, false, true);
    }

    public void PlaySealSound () {

    }

    private void EndTwenNewAchievement () {
        SetHasGet ();
    }
}
