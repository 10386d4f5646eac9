/*
 * Shows a scrollable panel of achievements: it sorts stored records into remaining, newly
 * completed and already collected lists, and fills one AchievementItem row per record. The player
 * moves the rows by dragging, by the slider or by the step buttons. Init must run first: it looks
 * up every record at index showOrderId - 1 of allAchievementRecordList and achievementItemList,
 * then empties allAchievementRecordList. Show slides the panel in, and when that tween ends a
 * chain of HOTween callbacks plays each new record in turn, pays coins for any left over, and
 * saves. DetectNewAchievement moves records from remaining to new, and the last region loads,
 * renumbers and lays out the rows from GameDataEditor data.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Rows are looked up by position: the record with showOrderId n is drawn by achievementItemList[n
/// - 1]. Ids must therefore run from 1 to Count with no gaps, and ResetAchievementItemList enforces
/// this.
/// </summary>
public class Achievement : MonoBehaviour
{
    public DataConfigure dataConfigure;
    public AchievementButton achievementButton;
    /// <summary>
    /// Master record list in showOrderId order. Init and the edit-time methods read it, and Init
    /// empties it when it finishes.
    /// </summary>
    public List<AchievementRecord> allAchievementRecordList = new List<AchievementRecord>();
    /// <summary>
    /// Records not yet completed; these are the only records that DetectNewAchievement and
    /// CompleteNewAchievement check.
    /// </summary>
    public List<AchievementRecord> remainAchievementRecordList = new List<AchievementRecord>();
    public List<AchievementRecord> hasGetAchievementRecordList = new List<AchievementRecord>();
    /// <summary>
    /// Records completed but not yet played or collected (completeFlag true, hasGetFlag false). It
    /// is sorted by showOrderId before playback, so element 0 is always the next row to animate.
    /// </summary>
    public List<AchievementRecord> newAchievementRecordList = new List<AchievementRecord>();
    public int currentNewAchievementIndex = -1;
    /// <summary>
    /// Group containers, each holding groundItemsCount rows. Element 0 is the template whose parent
    /// and position the other groups copy.
    /// </summary>
    public List<Transform> grounpParents = new List<Transform>();
    public int groundItemsCount = 25;
    public int itemsCountInOneScreen = 7;
    public List<AchievementItem> achievementItemList = new List<AchievementItem>();
    public float achievementItemYOfffset;
    public float scrollTime;
    public bool tweenScrolling = false;
    public PropertyAccessor achievementItemListParent;
    /// <summary>
    /// x is the lowest allowed local Y of the list and y the highest. With 25 rows, 7 on screen and
    /// a row spacing of 80, Init sets x = 0 and y = 80 * (25 - 7) = 1440.
    /// </summary>
    public Vector2 scrollLocalYPositionLimit;
    public tk2dUIScrollbar slider;
    public tk2dUIItem sliderButton;
    public tk2dUIItem increaseButton;
    public tk2dUIItem decreaseButton;
    public Camera UICamera;
    public bool inTouch = false;
    public Vector3 beginPosition;
    public Vector3 preMousePosition;
    public Vector3 currentMousePosition;
    public float currentScrollSpeed;
    /// <summary>
    /// Smallest damping per second applied to a coasting scroll. Update uses the larger of this and
    /// |speed| times the scale below, so fast flicks slow proportionally and slow ones by a fixed
    /// amount.
    /// </summary>
    public float currentScrollDamgeValue;
    public float currentScrollDamgeSpeedScale = 1;
    public float currentScrollDamgeOutRangeSpeedScale = 1;
    /// <summary>
    /// Below this speed coasting stops and the list snaps to a row. A release must also beat this
    /// speed to start coasting.
    /// </summary>
    public float scrollMinSpeed;
    /// <summary>
    /// A drag held longer than this many seconds never coasts on release; the list snaps instead.
    /// </summary>
    public float scrollMaxTouchTime;
    public float currentTouchTime;
    public tk2dUIItem scrollMoveButton;
    /// <summary>
    /// Amount added to or removed from the slider's 0..1 value by one press, or by one repeat, of
    /// the step buttons.
    /// </summary>
    public float stepOffset;
    public tk2dUIItem currentDownButton;
    public bool hasButtonDown = false;
    /// <summary>
    /// Seconds between repeats while a step button is held; the first repeat also waits this long
    /// after the press.
    /// </summary>
    public float actionInterval = 0.3f;
    public float actionTimeleft;
    public float targetPercent;
    /// <summary>
    /// Last slider value applied to the list. Update compares it with the slider to notice when the
    /// slider has been dragged.
    /// </summary>
    public float oldPercent;
    public tk2dSlicedSprite backdropMask;
    public float colorTwwenTime = 0.3f;
    public Color InitColor;
    public Color tempColor;
    public float buttonTweenTime = 0.2f;
    public Transform achievementRootTransform;
    public Vector3 hideLocalPosition;
    public Vector3 showLocalPosition;
    /// <summary>
    /// Starting point of the slide-in tween; Show jumps here before tweening to showLocalPosition.
    /// </summary>
    public Vector3 showInitLocalPosition;
    public float tweenTime;
    public tk2dUIItem backButton;
    public tk2dUIItem moreGamesButton;
    public tk2dUIItem removeAdsButton;
    public float tempTime;
    public GameCoins gameCoinControl;
    public Vector3 gameCoinControlTargetLocalPosition;
    public int startEngine;
    public int totalUnlockCar;
    public int totalRivalDefeated;
    public int totalScoresInONEWAY;
    public int totalScoresInTWOWAY;
    public int totalScoresInCHALLENGE;
    public int totalScoresInTIMETRIAL;
    public int totalScoresInTIMEATTACK;
    public float totalCountdownTimeLeft; //剩余时间最多
    public float totalDistance; //总距离
    public float totalDrivingDistance; //总行驶距离
    public float totalDrivingTime; //总行驶时间
    public int totalOvertakes;  //总追赶次数
    public float totalOppositeTime;  //总逆行时间
    public int totalOppositeOvertake;  //总违章追赶次数
    public float totalTopSpeedTime;  // 总超速时间--->100MP/H

    public void InitGameCoinControl()
    {
        // Creates the coin display only once, from the Resources prefab, parents it under this
        // panel and registers it with dataConfigure.
        if (gameCoinControl == null)
        {
            GameObject gameCoinControllPrefab = Instantiate(Resources.Load("Prefabs/UI/GameCoins")) as GameObject;
            gameCoinControl = gameCoinControllPrefab.GetComponent<GameCoins>();
            gameCoinControl.setDataConfigureGameCoinControl = true;
            gameCoinControl.transform.parent = this.transform;
            gameCoinControl.transform.localPosition = gameCoinControlTargetLocalPosition;
            dataConfigure.AddGameCoinControls(gameCoinControl);
        }
    }

    #region 事件处理
    void Start()
    {

    }

    //初始化
    public void Init(DataConfigure targetDataConfigure)
    {
        // Must run before Show or any scroll call. It depends on allAchievementRecordList already
        // holding every record at index showOrderId - 1, and it empties that list before
        // returning.
        dataConfigure = targetDataConfigure;
        backButton.OnClickUIItem += OnButtonClick;
        moreGamesButton.OnClickUIItem += OnButtonClick;
        removeAdsButton.OnClickUIItem += OnButtonClick;
        //加载已经获取成就记录
        hasGetAchievementRecordList = dataConfigure.LoadHasGetAchievementRecord();
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            achievementItemList[i].dataConfigure = dataConfigure;
        }
        //排序
        hasGetAchievementRecordList.Sort((AchievementRecord a, AchievementRecord b) => { return a.showOrderId - b.showOrderId; });
        for (int i = 0; i < hasGetAchievementRecordList.Count; i++)
        {
            allAchievementRecordList[hasGetAchievementRecordList[i].showOrderId - 1].hasGetFlag = true;
            allAchievementRecordList[hasGetAchievementRecordList[i].showOrderId - 1].completeFlag = true;
            hasGetAchievementRecordList[i] = allAchievementRecordList[hasGetAchievementRecordList[i].showOrderId - 1];
        }
        //加载新达成的成就
        newAchievementRecordList = dataConfigure.LoadNewAchievementRecord();
        //排序
        newAchievementRecordList.Sort((AchievementRecord a, AchievementRecord b) => { return a.showOrderId - b.showOrderId; });
        for (int i = 0; i < newAchievementRecordList.Count; i++)
        {
            // A new record is complete but not yet collected. hasGetFlag is cleared here even if
            // the same id also appeared in the collected list above.
            allAchievementRecordList[newAchievementRecordList[i].showOrderId - 1].hasGetFlag = false;
            allAchievementRecordList[newAchievementRecordList[i].showOrderId - 1].completeFlag = true;
            newAchievementRecordList[i] = allAchievementRecordList[newAchievementRecordList[i].showOrderId - 1];
        }
        // Whatever neither loaded list marked complete is still open and goes into the remaining
        // list.
        remainAchievementRecordList.Clear();
        for (int i = 0; i < allAchievementRecordList.Count; i++)
        {
            if (!allAchievementRecordList[i].completeFlag)
            {
                remainAchievementRecordList.Add(allAchievementRecordList[i]);
            }
        }
        allAchievementRecordList.Clear();
        //滚动列表最大和最小位置
        scrollLocalYPositionLimit.x = 0;
        // The maximum is set so the last itemsCountInOneScreen rows fill the screen when scrolled
        // fully down.
        scrollLocalYPositionLimit.y = scrollLocalYPositionLimit.x + achievementItemYOfffset * (achievementItemList.Count - itemsCountInOneScreen);
        //隐藏
        Hide(true);
        //显示金币界面
        InitGameCoinControl();
        //相关按钮事件绑定
        if (sliderButton != null)
        {
            sliderButton.OnClickUIItem += OnButtonClick;
            sliderButton.OnDownUIItem += OnButtonDown;
            sliderButton.OnReleaseUIItem += OnButtonRelease;
        }
        if (increaseButton != null)
        {
            increaseButton.OnClickUIItem += OnButtonClick;
            increaseButton.OnDownUIItem += OnButtonDown;
            increaseButton.OnReleaseUIItem += OnButtonRelease;
        }
        if (decreaseButton != null)
        {
            decreaseButton.OnClickUIItem += OnButtonClick;
            decreaseButton.OnDownUIItem += OnButtonDown;
            decreaseButton.OnReleaseUIItem += OnButtonRelease;
        }
        if (scrollMoveButton != null)
        {
            scrollMoveButton.OnClickUIItem += OnButtonClick;
            scrollMoveButton.OnDownUIItem += OnButtonDown;
            scrollMoveButton.OnReleaseUIItem += OnButtonRelease;
        }
        //设置滚动条初始值
        oldPercent = 0;
        // The slider and the list both start at the top; the two fill calls then draw every row
        // that is not new.
        slider.Value = oldPercent;
        //设置列表位置为第一个
        ScrollByPosition(0);
        //显示要达成成就信息
        FillRemainAchievementInfo();
        //显示已经获得成就信息
        FillHasGetAchievementInfo();

    }

    //显示
    public void Show()
    {
        transform.localScale = Vector3.one;
        this.UICamera = dataConfigure.currentUICamera;
        //设置位置
        if (newAchievementRecordList.Count > 0)
        {
            newAchievementRecordList.Sort((AchievementRecord a, AchievementRecord b) => { return a.showOrderId - b.showOrderId; });
            //跳到第一个获得的成就
            FillNewAchievementInfo();
        }
        else
        {
            //设置位置到第一个本可以获得成就
            ScrollByIndex(0);
        }
        FillRemainAchievementInfo();
        // Killing first means a slide-out still running cannot finish during the slide-in and call
        // EndHide, which would deactivate the panel. The tweens use unscaled time, so they also
        // run while Time.timeScale is 0.
        HOTween.Kill(achievementRootTransform);
        achievementRootTransform.localPosition = showInitLocalPosition;
        HOTween.To(achievementRootTransform, tweenTime, new TweenParms().Prop("localPosition", showLocalPosition).OnComplete(EndShow).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        this.gameObject.SetActive(true);
    }

    public void EndShow()
    {
        // Back is only usable once the slide-in has finished. The new-record playback starts at
        // the same moment.
        backButton.enabled = true;
        BeginTweenNewAchievement();

    }

    public void Hide(bool withoutTween = false)
    {
        // Clears any held button, so Update stops repeating steps or dragging after the panel
        // closes.
        currentDownButton = null;
        hasButtonDown = false;
        if (withoutTween)
        {
            EndHide();
        }
        else
        {
            // Killing the root tweens also stops any pending step of the new-record playback
            // chain, because every step of that chain is a tween on achievementRootTransform.
            HOTween.Kill(achievementRootTransform);
            achievementRootTransform.localPosition = showLocalPosition;
            HOTween.To(achievementRootTransform, tweenTime, new TweenParms().Prop("localPosition", hideLocalPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(EndHide));
        }
        if (achievementButton != null)
        {
            achievementButton.Fresh();
        }
        backButton.enabled = false;
    }
    public void EndHide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The three Fill methods redraw the rows for one list each, all through FillAchievementInfo.
    /// </summary>
    void FillRemainAchievementInfo()
    {
        for (int i = 0; i < remainAchievementRecordList.Count; i++)
        {
            FillAchievementInfo(remainAchievementRecordList[i]);
        }
    }
    void FillHasGetAchievementInfo()
    {
        for (int i = 0; i < hasGetAchievementRecordList.Count; i++)
        {
            FillAchievementInfo(hasGetAchievementRecordList[i]);
        }
    }
    void FillNewAchievementInfo()
    {
        for (int i = 0; i < newAchievementRecordList.Count; i++)
        {
            FillAchievementInfo(newAchievementRecordList[i]);
        }
    }

    //填充Index 类型成就（车辆、场景类型）
    void FillIndexAchievementInfo(AchievementRecord targetRecord)
    {
        // Index-type records, such as unlocks, show no progress, so 0 is passed as the current
        // value.
        achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, 0);
    }
    //计数类型(击败对手、累计成功超车，累计逆向超车)
    void FillCountAchievementInfo(AchievementRecord targetRecord)
    {
        // Each branch pairs the record type with its running total. A Count record of any other
        // type leaves its row untouched.
        if (targetRecord.achievementType == AchievementType.TotalUnlockCar)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalUnlockCar);
        }
        else if (targetRecord.achievementType == AchievementType.TotalRivalDefeated)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalRivalDefeated);
        }
        else if (targetRecord.achievementType == AchievementType.TotalOvertakes)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalOvertakes);
        }
        else if (targetRecord.achievementType == AchievementType.TotalOppositeOvertake)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalOppositeOvertake);
        }
    }
    //分数类型
    void FillScoreAchievementInfo(AchievementRecord targetRecord)
    {
        // Picks the score total that matches the record's mode; any other type draws nothing.
        if (targetRecord.achievementType == AchievementType.TotalScoresInONEWAY)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalScoresInONEWAY);
        }
        else if (targetRecord.achievementType == AchievementType.TotalScoresInTWOWAY)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalScoresInTWOWAY);
        }
        else if (targetRecord.achievementType == AchievementType.TotalScoresInCHALLENGE)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalScoresInCHALLENGE);
        }
        else if (targetRecord.achievementType == AchievementType.TotalScoresInTIMETRIAL)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalScoresInTIMETRIAL);
        }
        else if (targetRecord.achievementType == AchievementType.TotalScoresInTIMEATTACK)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalScoresInTIMEATTACK);
        }
    }
    //距离类型
    void FillDistanceAchievementInfo(AchievementRecord targetRecord)
    {
        // Uses totalDistance or totalDrivingDistance depending on the record type.
        if (targetRecord.achievementType == AchievementType.TotalDistance)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalDistance);
        }
        else if (targetRecord.achievementType == AchievementType.TotalDrivingDistance)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalDrivingDistance);
        }
    }
    //时间类型成就
    void FillTimeAchievementInfo(AchievementRecord targetRecord)
    {
        // Time and TimeLimit records both arrive here; the four time totals are matched by
        // achievementType.
        if (targetRecord.achievementType == AchievementType.TotalCountdownTimeLeft)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalCountdownTimeLeft);
        }
        else if (targetRecord.achievementType == AchievementType.DrivingTime)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalDrivingTime);
        }
        else if (targetRecord.achievementType == AchievementType.TotalOppositeTime)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalOppositeTime);
        }
        else if (targetRecord.achievementType == AchievementType.TotalTopSpeedTime)
        {
            achievementItemList[targetRecord.showOrderId - 1].FillInfo(targetRecord, totalTopSpeedTime);
        }
    }

    public void FillAchievementInfo(AchievementRecord targetRecord)
    {
        // Dispatches first on valueType, then on achievementType within each helper. A record
        // whose value type matches none of the branches is not drawn.
        if (targetRecord.valueType == AchievementConditionValueType.Index)
        {
            FillIndexAchievementInfo(targetRecord);
        }
        else if (targetRecord.valueType == AchievementConditionValueType.Count)
        {
            FillCountAchievementInfo(targetRecord);
        }
        else if (targetRecord.valueType == AchievementConditionValueType.Score)
        {
            FillScoreAchievementInfo(targetRecord);
        }
        else if (targetRecord.valueType == AchievementConditionValueType.Distance)
        {
            FillDistanceAchievementInfo(targetRecord);
        }
        else if (targetRecord.valueType == AchievementConditionValueType.Time || targetRecord.valueType == AchievementConditionValueType.TimeLimit)
        {
            FillTimeAchievementInfo(targetRecord);
        }
    }

    void BeginTweenNewAchievement()
    {
        // Starts the per-record playback chain: BeginTweenNewAchievementItem, then
        // NextNewAchievementInfo, repeated until the list is empty, then EndTwenNewAchievement.
        // Scrolling and the coin button stay disabled for the whole chain.
        if (newAchievementRecordList.Count > 0)
        {
            dataConfigure.SetGameCoinButtonEnable(false);

            // The list is brought to the first new row, centred on screen. The tween that follows
            // moves the root to its current position, so it only waits tweenTime for that scroll.
            ScrollByIndex(newAchievementRecordList[0].showOrderId - 1, false);
            HOTween.Kill(this);
            HOTween.Kill(achievementRootTransform);
            HOTween.To(achievementRootTransform, tweenTime, new TweenParms().Prop("localPosition", achievementRootTransform.localPosition).OnComplete(BeginTweenNewAchievementItem).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            scrollMoveButton.enabled = false;
            sliderButton.enabled = false;
        }
    }
    void BeginTweenNewAchievementItem()
    {
        // The item plays its own animation, and the zero-length tween below waits GetAllTweenTime
        // for it before moving on. Because of this, the record is moved to the collected list
        // while its animation is still running.
        achievementItemList[newAchievementRecordList[0].showOrderId - 1].BeginTweenNewAchievement();
        HOTween.Kill(achievementRootTransform);
        HOTween.To(achievementRootTransform, 0, new TweenParms().Prop("localPosition", achievementRootTransform.localPosition).Delay(achievementItemList[newAchievementRecordList[0].showOrderId - 1].GetAllTweenTime()).OnComplete(NextNewAchievementInfo).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        newAchievementRecordList[0].hasGetFlag = true;
        newAchievementRecordList[0].completeFlag = true;
        hasGetAchievementRecordList.Add(newAchievementRecordList[0]);
        newAchievementRecordList.RemoveAt(0);
    }
    void NextNewAchievementInfo()
    {
        if (newAchievementRecordList.Count > 0)
        {
            // Scrolls to the next new row and waits tweenTime before animating it.
            ScrollByIndex(newAchievementRecordList[0].showOrderId - 1, false);
            HOTween.Kill(achievementRootTransform);
            HOTween.To(achievementRootTransform, 0, new TweenParms().Prop("localPosition", achievementRootTransform.localPosition).Delay(tweenTime).OnComplete(BeginTweenNewAchievementItem).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
        else
        {
            EndTwenNewAchievement();
        }
    }
    void EndTwenNewAchievement()
    {
        // Also runs when Back is pressed during playback. Records still in the new list are then
        // paid their awardCoins here and marked collected without being animated.
        scrollMoveButton.enabled = true;
        sliderButton.enabled = true;
        dataConfigure.SetGameCoinButtonEnable(true);
        // There is no increment: RemoveAt(i) with i = 0 shifts the next record into slot 0, so the
        // loop ends only when the list is empty.
        for (int i = 0; i < newAchievementRecordList.Count; )
        {
            //给予成就奖励
            dataConfigure.GainCoins(newAchievementRecordList[i].awardCoins, false, false, false);
            //设置标志
            newAchievementRecordList[i].completeFlag = true;
            newAchievementRecordList[i].hasGetFlag = true;
            //添加已达到成立
            hasGetAchievementRecordList.Add(newAchievementRecordList[i]);
            newAchievementRecordList.RemoveAt(i);
        }
        FillHasGetAchievementInfo();
        //保存数据
        dataConfigure.SaveNewAchievementRecord(ref newAchievementRecordList);
        dataConfigure.SaveHasGetAchievementRecord(ref hasGetAchievementRecordList);
        dataConfigure.SaveData();
    }

    public void OnButtonClick(tk2dUIItem evt)
    {
        // Collects any pending achievements before sliding out, so rewards are never left unsaved.
        if (evt == backButton)
        {
            //结束获取新成就
            EndTwenNewAchievement();
            Hide();
        }
        else if (evt == moreGamesButton)
        {
            dataConfigure.MoreGames();
        }
        else if (evt == removeAdsButton)
        {
            dataConfigure.ShowStore(null);
        }
        else
        {
            //do nothing
        }
    }
    public void OnButtonDown(tk2dUIItem evt)
    {
        // The press time is stored so Update can repeat the step every actionInterval. Any
        // coasting scroll is stopped by zeroing the speed.
        currentDownButton = evt;
        hasButtonDown = true;
        actionTimeleft = actionInterval;
        currentScrollSpeed = 0;
        if (evt == increaseButton)
        {
            slider.Value += stepOffset;
        }
        else if (evt == decreaseButton)
        {
            slider.Value -= stepOffset;
        }
        else if (evt == scrollMoveButton)
        {
            BeginScrollAchievementItemList();
        }
        else
        {
            //do nothing

        }
    }
    public void OnButtonRelease(tk2dUIItem evt)
    {
        // Must run before currentDownButton is cleared, because EndScrollAchievementItemList
        // checks whether the drag area was the button released. Releasing any other button snaps
        // the list to the nearest row.
        EndScrollAchievementItemList();
        currentDownButton = null;
        hasButtonDown = false;
    }
    //开始成就列表滚动
    public void BeginScrollAchievementItemList()
    {
        // Stops any snap tween on the list and slider so the finger takes direct control. The drag
        // is measured in UICamera world space.
        HOTween.Kill(achievementItemListParent);
        HOTween.Kill(slider);
        currentTouchTime = 0;
        beginPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
        inTouch = true;
        preMousePosition = beginPosition;
        currentMousePosition = beginPosition;
    }

    //结束成就列表滚动
    public void EndScrollAchievementItemList()
    {
        inTouch = false;
        // Average speed over the whole drag. For example, a 120-unit drag in 0.2 s gives 600 per
        // second.
        currentScrollSpeed = (currentMousePosition.y - beginPosition.y) / currentTouchTime;
        // A quick, fast drag on the drag area keeps currentScrollSpeed so Update coasts it.
        // Anything else zeroes the speed and tweens to the nearest row.
        if (currentTouchTime <= scrollMaxTouchTime && Mathf.Abs(currentScrollSpeed) > scrollMinSpeed && currentDownButton == scrollMoveButton)
        {

        }
        else
        {
            currentScrollSpeed = 0;
            ScrollByIndex(GetScrollIndex(achievementItemListParent.YLocalPosition), false, false);
        }
    }

    void Update()
    {
        if (hasButtonDown)
        {
            // Unscaled time keeps the repeat, drag and coast working while the game is paused.
            actionTimeleft -= Time.unscaledDeltaTime;
            //按钮事件
            if (actionTimeleft < 0)
            {
                if (currentDownButton == increaseButton)
                {
                    slider.Value += stepOffset;
                }
                else if (currentDownButton == decreaseButton)
                {
                    slider.Value -= stepOffset;
                }
                actionTimeleft = actionInterval;
            }
            //根据按钮按下下不同处理滚动
            if (currentDownButton == sliderButton)
            {
                //根据滚动条大小设置滚动
                if (!ConstDataConfigure.FloatEqule(oldPercent, slider.Value))
                {
                    oldPercent = slider.Value;
                    ScrollByPosition(GetScrollPosition(slider.Value));
                }
            }
            else if (currentDownButton == scrollMoveButton)
            {
                //根据鼠标直接移动滚动
                currentTouchTime += Time.unscaledDeltaTime;
                currentMousePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
                // The list follows the pointer's Y movement one-to-one. The percent is not clamped
                // here, so it can leave 0..1 while dragging past either end.
                achievementItemListParent.YLocalPosition += currentMousePosition.y - preMousePosition.y;
                oldPercent = (achievementItemListParent.YLocalPosition - scrollLocalYPositionLimit.x) / (scrollLocalYPositionLimit.y - scrollLocalYPositionLimit.x);
                slider.Value = oldPercent;
                preMousePosition = currentMousePosition;
            }
        }
        else
        {
            if (Mathf.Abs(currentScrollSpeed) > scrollMinSpeed)
            {
                if (currentScrollSpeed > 0)
                {
                    // Reduces the speed toward zero by max(|speed| * scale,
                    // currentScrollDamgeValue) per second. An extra term of the same form, using
                    // the out-of-range scale, applies in the position case tested below.
                    currentScrollSpeed -= Mathf.Max(Mathf.Abs(currentScrollSpeed) * currentScrollDamgeSpeedScale, currentScrollDamgeValue) * Time.unscaledDeltaTime;
                    if (achievementItemListParent.YLocalPosition < scrollLocalYPositionLimit.x)
                    {
                        currentScrollSpeed -= Mathf.Max(Mathf.Abs(currentScrollSpeed) * currentScrollDamgeOutRangeSpeedScale, currentScrollDamgeValue) * Time.unscaledDeltaTime;
                    }
                }
                else
                {
                    currentScrollSpeed += Mathf.Max(Mathf.Abs(currentScrollSpeed) * currentScrollDamgeSpeedScale, currentScrollDamgeValue) * Time.unscaledDeltaTime;
                    if (achievementItemListParent.YLocalPosition > scrollLocalYPositionLimit.y)
                    {
                        currentScrollSpeed += Mathf.Max(Mathf.Abs(currentScrollSpeed) * currentScrollDamgeOutRangeSpeedScale, currentScrollDamgeValue) * Time.unscaledDeltaTime;
                    }
                }
                //移动
                achievementItemListParent.YLocalPosition += currentScrollSpeed * Time.unscaledDeltaTime;
                //控制速度
                if (achievementItemListParent.YLocalPosition < scrollLocalYPositionLimit.x - (itemsCountInOneScreen - 1) * achievementItemYOfffset)
                {
                    currentScrollSpeed = 0;
                }
                else if (achievementItemListParent.YLocalPosition > scrollLocalYPositionLimit.y + (itemsCountInOneScreen - 1) * achievementItemYOfffset)
                {
                    currentScrollSpeed = 0;
                }
                if (Mathf.Abs(currentScrollSpeed) < scrollMinSpeed)
                {
                    //速度过小，修正位置
                    currentScrollSpeed = 0;
                    // Once the speed is too small, the list snaps to the nearest row.
                    // ScrollByPosition clamps that position back inside the limits.
                    ScrollByIndex(GetScrollIndex(achievementItemListParent.YLocalPosition), false, false);
                }
                slider.Value = GetScrollPercent(achievementItemListParent.YLocalPosition);
            }
            else
            {
                //do nothing
            }
        }
    }

    public void ScrollByIndex(int index, bool scorllWithoutTween = true, bool showInMidScreen = true)
    {
        // Clamped to a valid row first. With showInMidScreen the index is moved back by half a
        // screen so the target row appears centred.
        index = Mathf.Clamp(index, 0, achievementItemList.Count - 1);
        if (showInMidScreen)
        {
            // Trace with 25 rows and 7 per screen (half = 3): index 2 becomes 0, index 10 becomes
            // 7, index 23 becomes 22. ScrollByPosition then clamps 22 to the 18-row maximum.
            if (index > itemsCountInOneScreen / 2)
            {
                if (index < achievementItemList.Count - itemsCountInOneScreen / 2)
                {
                    index -= itemsCountInOneScreen / 2;
                }
                else
                {
                    index = achievementItemList.Count - itemsCountInOneScreen / 2;
                }
            }
            else
            {
                index = 0;
            }
        }
        ScrollByPosition(scrollLocalYPositionLimit.x + index * achievementItemYOfffset, scorllWithoutTween);
    }
    public void ScrollByPosition(float yLocalPosition, bool scorllWithoutTween = true)
    {
        // Every scroll request is clamped into the limits. With tweening, the list and the slider
        // tween together over scrollTime, and tweenScrolling stays true until EndScroll.
        yLocalPosition = Mathf.Clamp(yLocalPosition, scrollLocalYPositionLimit.x, scrollLocalYPositionLimit.y);
        if (scorllWithoutTween)
        {
            achievementItemListParent.YLocalPosition = yLocalPosition;
            slider.Value = GetScrollPercent(yLocalPosition);
        }
        else
        {
            tweenScrolling = true;
            HOTween.Kill(achievementItemListParent);
            HOTween.To(achievementItemListParent, scrollTime, new TweenParms().Prop("YLocalPosition", yLocalPosition).OnComplete(EndScroll).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.Kill(slider);
            HOTween.To(slider, scrollTime, new TweenParms().Prop("Value", GetScrollPercent(yLocalPosition)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
    }
    public int GetScrollIndex(float ylocalPosition)
    {
        // The whole part comes from the list's current position, while the halfway test uses the
        // argument; every caller passes that same position. With spacing 80, a position of 300
        // gives 3 (280 is not below 300), so the result becomes 4; a position of 260 stays at 3.
        int index = (int)((achievementItemListParent.YLocalPosition) / achievementItemYOfffset);
        if (index * achievementItemYOfffset + achievementItemYOfffset * .5f < ylocalPosition)
        {
            index++;
        }
        return index;
    }
    public float GetScrollPercent(float ylocalPosition)
    {
        // Maps the limits to 0..1. For limits 0..1440, a position of 720 gives 0.5, and positions
        // outside the limits give 0 or 1.
        return Mathf.Clamp01((ylocalPosition - scrollLocalYPositionLimit.x) / (scrollLocalYPositionLimit.y - scrollLocalYPositionLimit.x));
    }
    public float GetScrollPosition(float percent)
    {
        // Inverse of GetScrollPercent: for limits 0..1440, a percent of 0.25 gives 360.
        return (scrollLocalYPositionLimit.x + (scrollLocalYPositionLimit.y - scrollLocalYPositionLimit.x) * Mathf.Clamp01(percent));
    }



    public void EndScroll()
    {
        tweenScrolling = false;
    }
    #endregion

    #region 事件触发成就解锁

    /*
	 * 事件触发成就:  接口
	 */
    public void DetectNewAchievement(AchievementType targetType, float targetValue)
    {
        // Unlock and defeat events must match a record's conditionValue exactly. All other types
        // are running totals compared as thresholds.
        if (targetType == AchievementType.ModeUnlock || targetType == AchievementType.SceneUnlock
            || targetType == AchievementType.CarUnlock || targetType == AchievementType.RivalDefeated)
        {
            DetectSingleValueTypeAchievement(targetType, targetValue);
        }
        else
        {
            DetectTotalCountTypeAchievement(targetType, targetValue);
        }

        // Lets the achievement button update its display after any change.
        if (achievementButton != null)
        {
            achievementButton.Fresh();
        }
    }


    //检测单值属性值成就
    void DetectSingleValueTypeAchievement(AchievementType targetType, float targetValue)
    {
        //数据类型成就
        for (int i = 0; i < remainAchievementRecordList.Count; i++)
        {
            // Several records of the same type can complete from one call. The i-- after RemoveAt
            // keeps the loop from skipping the next record.
            if (remainAchievementRecordList[i].achievementType == targetType)
            {
                if (ConstDataConfigure.FloatEqule(remainAchievementRecordList[i].conditionValue, targetValue))
                {
                    //完成成就
                    remainAchievementRecordList[i].completeFlag = true;
                    remainAchievementRecordList[i].hasGetFlag = false;
                    newAchievementRecordList.Add(remainAchievementRecordList[i]);
                    remainAchievementRecordList.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    //检测总计类型成就
    void DetectTotalCountTypeAchievement(AchievementType targetType, float targetValue)
    {
        //特殊成就
        for (int i = 0; i < remainAchievementRecordList.Count; i++)
        {
            if (remainAchievementRecordList[i].achievementType == targetType)
            {
                //剩余时间类型
                if (remainAchievementRecordList[i].valueType == AchievementConditionValueType.TimeLimit)
                {
                    if (remainAchievementRecordList[i].conditionValue >= targetValue)
                    {
                        //完成成就
                        remainAchievementRecordList[i].completeFlag = true;
                        remainAchievementRecordList[i].hasGetFlag = false;
                        newAchievementRecordList.Add(remainAchievementRecordList[i]);
                        remainAchievementRecordList.RemoveAt(i);
                        i--;
                    }
                }
                else
                {
                    if (remainAchievementRecordList[i].conditionValue <= targetValue)
                    {
                        //完成成就
                        remainAchievementRecordList[i].completeFlag = true;
                        remainAchievementRecordList[i].hasGetFlag = false;
                        newAchievementRecordList.Add(remainAchievementRecordList[i]);
                        remainAchievementRecordList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
    #endregion

    #region 强制触发成就解锁(调试用)
    public void CompleteNewAchievement(int id)
    {
        for (int i = 0; i < remainAchievementRecordList.Count; i++)
        {
            // Completes at most one record. Unlike the detect methods, it saves the new list at
            // once.
            if (remainAchievementRecordList[i].achievementId == id)
            {
                //完成成就
                remainAchievementRecordList[i].completeFlag = true;
                newAchievementRecordList.Add(remainAchievementRecordList[i]);
                remainAchievementRecordList.RemoveAt(i);
                break;
            }
        }
        dataConfigure.SaveNewAchievementRecord(ref newAchievementRecordList);
        if (achievementButton != null)
        {
            achievementButton.Fresh();
        }
    }
    #endregion

    #region 成就信息
    public List<AchievementRecord> GetRemainAchievement(AchievementType targetType)
    {
        // This local list shadows the field, so the field is reached through this.
        // AchievementType.None returns every remaining record.
        List<AchievementRecord> remainAchievementRecordList = new List<AchievementRecord>();
        for (int i = 0; i < this.remainAchievementRecordList.Count; i++)
        {
            if (targetType == this.remainAchievementRecordList[i].achievementType || targetType == AchievementType.None)
            {
                remainAchievementRecordList.Add(this.remainAchievementRecordList[i]);
            }
        }
        return remainAchievementRecordList;
    }
    #endregion

    #region System -Edit
    //编辑时加载成就记录
    public void LoadAchievementRecord()
    {
        // Reads each record's row from the "gde_data" store under the key "Achievement" plus its
        // showOrderId. achievementItemList needs at least as many entries as there are records.
        GameDataEditor.GDEDataManager.Init("gde_data");

        GameDataEditor.GDEAchievementListData achievementListData;
        for (int i = 0; i < allAchievementRecordList.Count; i++)
        {
            if (!GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDEAchievementListData>(GameDataEditor.GDEDataManager.DataDictionary, "Achievement" + allAchievementRecordList[i].showOrderId, out achievementListData))
            {
                // A missing key is only logged; Parse still runs with whatever the lookup
                // returned.
                Debug.LogError(allAchievementRecordList[i].showOrderId + " --> Error reading tunic data! " + i);
            }
            allAchievementRecordList[i] = AchievementRecord.Parse(allAchievementRecordList[i].showOrderId, achievementListData);
            achievementItemList[i].record = allAchievementRecordList[i];
        }
    }
    //重置
    public void ResetAchievementItemList()
    {
        for (int i = 0; i < allAchievementRecordList.Count; i++)
        {
            // Renumbering both ids to position + 1 is what makes the showOrderId - 1 lookups used
            // throughout this class valid.
            allAchievementRecordList[i].showOrderId = i + 1;
            allAchievementRecordList[i].achievementId = i + 1;
            achievementItemList[i].record.showOrderId = i + 1;
            achievementItemList[i].record.achievementId = i + 1;
        }
        SetAchievementItemListPosition();
    }

    //缩放位置
    public void SetAchievementItemListPosition()
    {
        float initYLocalPosition;
        int groupIndex;
        // Rows are stacked downward from row 0's Y in steps of achievementItemYOfffset and split
        // into groups of groundItemsCount. For example, row 30 with 25 per group goes to group
        // index 1, named ItemGroup2.
        initYLocalPosition = achievementItemList[0].YLocalPosition;
        groupIndex = 0;
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            achievementItemList[i].name = achievementItemList[i].GetType().ToString() + (i + 1);
            //设置位置缩放等
            achievementItemList[i].MyTransform.localPosition = achievementItemList[0].MyTransform.localPosition;
            // Each row is placed under group 0 first, then moved to its own group. Unity's parent
            // setter keeps world position, so the row's place on screen stays the same.
            achievementItemList[i].MyTransform.parent = grounpParents[0];
            achievementItemList[i].YLocalPosition = initYLocalPosition - achievementItemYOfffset * i;
            //位置缩放等
            groupIndex = i / groundItemsCount;
            // Groups are reached in order as i grows, so adding one group whenever the index runs
            // past the end is enough. Null slots are refilled in place.
            if (groupIndex >= grounpParents.Count)
            {
                grounpParents.Add(new GameObject().transform);
            }
            else
            {
                if (grounpParents[groupIndex] == null)
                {
                    grounpParents[groupIndex] = new GameObject().transform;
                }
            }
            grounpParents[groupIndex].name = "ItemGroup" + (groupIndex + 1);
            grounpParents[groupIndex].parent = grounpParents[0].parent;
            grounpParents[groupIndex].localPosition = grounpParents[0].localPosition - Vector3.up * groundItemsCount * groupIndex * achievementItemYOfffset;

            achievementItemList[i].MyTransform.parent = grounpParents[groupIndex];
        }
    }
    //根据被检查配置条目数量复制条目
    public void CreateItems()
    {
        for (int i = 0; i < allAchievementRecordList.Count; i++)
        {
            // Clones row 0 until there is one row per record, and replaces any destroyed entries.
            // The list must already contain row 0.
            if (achievementItemList.Count - 1 < i)
            {
                achievementItemList.Add((Instantiate(achievementItemList[0].gameObject) as GameObject).GetComponent<AchievementItem>());
            }
            if (achievementItemList[i] == null)
            {
                achievementItemList[i] = (Instantiate(achievementItemList[0].gameObject) as GameObject).GetComponent<AchievementItem>();
            }


        }
        //根据计数整理条目
        ResetAchievementItemList();
    }

    #endregion
}
