/*
 * Displays one ranked entry with a name and a score, and can highlight it with a frame and a zoom
 * tween. FreshItem clears any highlight, so ShowSpecial must be called after it for the highlight
 * to stay.
 */
using UnityEngine;
using Holoville.HOTween;

public class HighScoreItem : MonoBehaviour {

	public tk2dSprite rankId;
	public tk2dTextMesh rankNameTextMesh;
	public tk2dTextMesh rankScoreTextMesh;
	public tk2dSprite specialFrame;

    public Vector3 emptyScoreSpriteScale;
    public Vector3 normalSpriteScale;

    public Vector3 zoomInScale = Vector3.one * 1.2f;
    public float zoomTweenTime=0.3f;
    
    public string emptyPlayerNameString="-";
	public string emptyScoreString="-";
	
	private void InitComponent()
	{
		rankId=	transform.Find("Rank").gameObject.GetComponent<tk2dSprite>();
		rankNameTextMesh=transform.Find("Name").gameObject.GetComponent<tk2dTextMesh>();
		rankScoreTextMesh=transform.Find("Score").gameObject.GetComponent<tk2dTextMesh>();
	}

    public void ShowSpecial()
    {
        // The frame is hidden by zero scale in FreshItem and revealed by unit scale here.
        specialFrame.scale = Vector3.one;

        HOTween.Kill(transform);
        // Time-scale-independent updating lets the zoom play even when Time.timeScale is zero.
        HOTween.To( this.transform, zoomTweenTime, new TweenParms().
			Prop("localScale", zoomInScale).
			               UpdateType(UpdateType.TimeScaleIndependentUpdate)
			           );
    }

	public void FreshItem(HighScoreRecord record)
	{
		// A score of -1 marks an empty slot, which is shown with placeholders and its own text
		// scale.
		if(record==null || record.score==-1)
		{
			rankNameTextMesh.text=emptyPlayerNameString;
			rankScoreTextMesh.text=emptyScoreString;
            rankScoreTextMesh.scale = emptyScoreSpriteScale;
		}
		else
		{
			rankNameTextMesh.text=record.playerName;
			rankScoreTextMesh.text=record.score.ToString();
            rankScoreTextMesh.scale = normalSpriteScale;
		}

		specialFrame.scale = Vector3.zero;
		// Killing the zoom tween before resetting the scale stops it from enlarging the row again.
		HOTween.Kill(transform);
		transform.localScale = Vector3.one;
	}
}
