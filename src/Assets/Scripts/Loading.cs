/*
 * Loads a scene in one of four ways and drives a progress bar made of several masker sprites plus
 * a percentage label. LoadScene starts the load and marks the object to survive the scene change.
 * Update then reads real progress from the async operation, or advances a timed fake progress for
 * the other modes. Once progress completes, the object waits loadingDestroyInterval unscaled
 * seconds, restarts UI music for a few menu scenes and destroys itself.
 */
using UnityEngine;

public class Loading : MonoBehaviour 
{

	public DataConfigure dataConfigure;


	public tk2dSlicedSprite loadingBackdrop;
	public PropertyAccessor[] maskers;
	public Vector2[] maskerLocalPositionLimit;
	
	public tk2dTextMesh percentText;

	public float loadingProcessPercent=0.0f;
	public string loadingTargetScene;
	public float normalLoadingTime=1.0f;
	public LoadingType loadingType=LoadingType.Async;
	public AsyncOperation loadingAsyncOperation;

	public bool loadingComplete=false;

	public float loadingDestroyInterval=0.1f;

	public void LoadScene(string loadingTargetSceneValue,LoadingType loadingTypeValue=LoadingType.Async)
	{
		loadingTargetScene=loadingTargetSceneValue;
		loadingType=loadingTypeValue;
		if(loadingType==LoadingType.Normal)
		{			
			Application.LoadLevel(loadingTargetScene);
		}
		else if(loadingType==LoadingType.Async)
		{
			loadingAsyncOperation=Application.LoadLevelAsync(loadingTargetScene);
		}
		else if(loadingType==LoadingType.Additive)
		{
			Application.LoadLevelAdditive(loadingTargetScene);
		}
		else if(loadingType==LoadingType.AdditiveAsync)
		{
			loadingAsyncOperation=Application.LoadLevelAdditiveAsync(loadingTargetScene);
		}
		loadingProcessPercent=0.0f;
		loadingComplete=false;
		// Without this the loader would be destroyed along with the old scene before reporting
		// completion.
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update () 
	{
		if(loadingComplete)
		{
			// Unscaled time keeps the countdown running even if the new scene sets Time.timeScale
			// to zero.
			loadingDestroyInterval-=Time.unscaledDeltaTime;
			if(loadingDestroyInterval<0.0f)
			{
                if (Application.loadedLevelName == "ModesSelect" || Application.loadedLevelName == "EnvironmentSelect" || Application.loadedLevelName == "Cover")
                {
                    dataConfigure.PlayMusic("BgMusicUI", 0.0f);
                    dataConfigure.FadeBgMusic(ConstDataConfigure.musicValue);
                }
				Destroy(gameObject);
			}
		}
		else
		{
			// Covers Normal and Additive loads, and async loads with no operation; progress here
			// uses scaled Time.deltaTime.
			if((loadingType==LoadingType.Async || loadingType==LoadingType.AdditiveAsync) && loadingAsyncOperation!=null)
			{
				loadingProcessPercent=loadingAsyncOperation.progress;
				if(loadingAsyncOperation.isDone)
				{
					LoadingOperationComplete();
				}
			}
			else
			{

				// Fills from 0 to 1 over normalLoadingTime seconds; with 1.0 and 0.02 s frames,
				// each frame adds 0.02.
				loadingProcessPercent+=1.0f/normalLoadingTime*Time.deltaTime;
				if(loadingProcessPercent>=1.0f)
				{
					LoadingOperationComplete();
				}
			}
			FreshPosition(loadingProcessPercent);
		}
	}

	void LoadingOperationComplete()
	{
		loadingProcessPercent=1.0f;
		loadingComplete=true;
	}
	
	void FreshPosition(float percentValue)
	{
		float maskerLocalMaxX=0.0f;

		for(int i=0;i<maskerLocalPositionLimit.Length;i++)
		{
			// Each limit is an (x start, y end) pair, and the bar's total length is the sum of
			// their spans.
			maskerLocalMaxX+=maskerLocalPositionLimit[i].y-maskerLocalPositionLimit[i].x;
		}


		
		float tempPosition=0.0f;
		
		tempPosition=maskerLocalMaxX * percentValue;

		// Fills maskers in order, each up to its end before moving on. With limits (0,10) and
		// (0,20) at 0.5: total 30, position 15; masker 0 goes to 10, leaving 5, so masker 1 goes
		// to 5.
		for(int i=0;i<maskerLocalPositionLimit.Length;i++)
		{
			if(tempPosition>maskerLocalPositionLimit[i].y-maskerLocalPositionLimit[i].x)
			{
				maskers[i].XLocalPosition=maskerLocalPositionLimit[i].y;
				tempPosition-=maskerLocalPositionLimit[i].y-maskerLocalPositionLimit[i].x;
			}
			else
			{
				maskers[i].XLocalPosition=	maskerLocalPositionLimit[i].x+tempPosition;
				break;
			}
		}

		if(percentText!=null)
		{
			// Floor means 0.999 shows 99%, so 100% appears only at full completion.
			percentText.text=Mathf.FloorToInt(percentValue * 100.0f).ToString()+"%";
		}
	}
}
