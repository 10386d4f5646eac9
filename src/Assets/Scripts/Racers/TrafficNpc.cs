/*
 * Drives one traffic car along its lane. FixedUpdate moves it forward, probes ahead with raycasts
 * to brake or slowly regain speed, and slides it sideways during a lane change. That lane change
 * aborts when a side probe or a trigger contact reports something in the way. Probe origins come
 * from fifteen child markers that InitPropertyLocation builds around the box collider, so that
 * method must run before any probe or BusyXSpace/BusyYSpace call. Trigger contacts and collisions
 * move control from transform translation to the Rigidbody through ChangeControlState, and a
 * collision with another traffic car sets direction to 0, which halts driving and starts brake
 * lights, hazard flashing and a repeating horn. Update flashes the turn signals and sets engine
 * and horn volume from the distance to racerTransform.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class TrafficNpc : PropertyAccessor
{
    /// <summary>
    /// Fetched from GameControlCenter.Singleton() in Start; Update reads its currentGameState every
    /// frame to choose between distance-based volume and fading out.
    /// </summary>
    public GameControlCenter gameControlCenter;
    /// <summary>
    /// Forward speed in units per second along the driving direction; ForwardBrake lowers it,
    /// FixedUpdate raises it back toward the minimum cruise speed, and ChangeControlState swaps it
    /// with the Rigidbody's ZVelocity when control changes.
    /// </summary>
    public float currentSpeed;

    //changeLane var
    public bool enableChangeLaneAction = false; //如果enable，则自动向超车最好的方向变道。
    public float changeLaneActionOffset;//npc再差多长距离开始进行临时变道
    /// <summary>
    /// Set by BeginChangeLane from its challengerFlag; RebackChangeLane does nothing unless it is
    /// true, and an aborted lane change in FixedUpdate clears it.
    /// </summary>
    public bool changeLaneForChallenger = false;
    /// <summary>
    /// Lane index recorded when a challenger lane change starts; RebackChangeLane restores
    /// laneIndex to it.
    /// </summary>
    public int changeLaneForChallengerTargetOldLaneIndex = 0;
    /// <summary>
    /// The changeLaneDir of the recorded challenger change; RebackChangeLane steers with the
    /// opposite sign.
    /// </summary>
    public int changeLaneForChallengerTargetOldLaneDirection = 0;
    /// <summary>
    /// Read by BeginChangeLane to find the target lane; starting a change does not update it, and
    /// only RebackChangeLane assigns it here.
    /// </summary>
    public int laneIndex;
    public int direction = 1;//0 ,1 , -1//0 is Control,,-1 向反方向开，1，向正方向开。
    public int changeLane = 0; //0是不变道，1是向右边变道， -1是向左边变道。
    /// <summary>
    /// XPosition when the current lane change began; an aborted change steers back to it.
    /// </summary>
    float initXPosition;
    /// <summary>
    /// X that the sideways slide aims for; FixedUpdate ends the change once XPosition is within
    /// LanePositionErrorRange of it.
    /// </summary>
    float changeLaneTargetPosition;
    /// <summary>
    /// Sideways speed in units per second used by FixedUpdate during a lane change.
    /// </summary>
    public float changeLaneSpeed;
    // NPC LIGHT VARS
    public GameObject[] brakeLights;
    /// <summary>
    /// Lets BrakeDown and BrakeUp toggle the brake light objects only when the state actually
    /// changes, not on every physics step.
    /// </summary>
    bool inbrakeLight;

    //到前车距离过近时刹车后，重新加速前的等待时间
    float accelerationTimeLeft;

    /// <summary>
    /// Index 2 must be the head beam: InitLightTransform fills slots 0 to 2 and
    /// SetHeadBeamLightHeight moves slot 2.
    /// </summary>
    public Transform[] headLights; //Headlights
    public Transform[] warningLights;//0 is Left , 1 is Right.
    public GameObject[] turnLeftTLights;//左侧转向灯
    public GameObject[] turnRightLights;//右侧转向灯
    /// <summary>
    /// Current on/off phase of whichever turn lights are flashing; flipped each time
    /// changeLaneLightLeftTime runs out.
    /// </summary>
    bool inChangeLaneLight;
    /// <summary>
    /// Countdown in seconds to the next flash toggle, reset to TrafficNpcLightFlashInterval when
    /// lights are switched off or a change begins.
    /// </summary>
    float changeLaneLightLeftTime;
    /// <summary>
    /// Only ChangeControlState writes it here; FixedUpdate reads it to pick Rigidbody velocity or
    /// transform translation.
    /// </summary>
    public bool gravityControlState;//true 就是使用Rigidbody。

    /// <summary>
    /// Written by CheckForward and CheckEitherSide only to serve as their return values.
    /// </summary>
    bool forwardBrakeHit = false;
    bool sideBrakeHit = false;
    public LayerMask raycastLayers;
    /// <summary>
    /// Ray length shared by both probes: CheckForward sets the forward distance on each call, and
    /// CheckEitherSide sets the side distance and then the longer diagonal distance, so after a
    /// call it holds the length used by the last probe.
    /// </summary>
    public float tightRayDistance = -1;
    /// <summary>
    /// After InitPropertyLocation sorts it, element i is the marker whose grid coordinates
    /// GetPropertyLocationArrayIndex maps to i, so lookups index it directly.
    /// </summary>
    public List<PropertyAccessor> locationPropertyAccessor = new List<PropertyAccessor>();

    /// <summary>
    /// Raw collider size.x, captured before the absolute values are taken, so it keeps any sign the
    /// collider's size has.
    /// </summary>
    public float npcWidth;//碰撞盒子的宽度
    public float npcLength;//碰撞盒子的长度
    public BoxCollider trafficNpcBoxCollider;
    /// <summary>
    /// Scratch vector reused by BusyXSpace and BusyYSpace; each returns it by value as a Vector2
    /// struct, so a later call does not alter an earlier result.
    /// </summary>
    public Vector2 busySpaceVector = new Vector2(0, 0);


    /// <summary>
    /// Starts true, and while it is true ChangeControlState forces Rigidbody control even when
    /// kinematic movement is requested; CollisionEnterDeal sets it from its argument.
    /// </summary>
    public bool npcCollision = true;
    public BoxCollider trafficNpcBoxTrigger;
    /// <summary>
    /// Becomes true on the first CollisionEnterDeal; it makes the horn start only once and,
    /// together with direction 0, enables hazard flashing in Update.
    /// </summary>
    public bool hasBeenCollision = false;
    /// <summary>
    /// Non-trigger colliders of racer, traffic or challenge layers currently inside this car's
    /// trigger; while the list is non-empty a lane change aborts and Rigidbody control is forced.
    /// </summary>
    List<Collider> triggerInList = new List<Collider>();
    /// <summary>
    /// Seconds between horn plays once HornInvoke has started.
    /// </summary>
    public float hornLoopIntervalTime = 3.0f;

    //sound
    public Transform racerTransform;
    public Vector3 racerDistance;
    public float soundVolume;//通过计算动态调整。
    public AudioSource motoSound;//车轮声
    public AudioSource hornSound;//喇叭声

    //offect
    public Transform shadowSprite;
    /// <summary>
    /// Scratch value for SetShadowPosition.
    /// </summary>
    public Vector3 shadowLocalPosition;
    /// <summary>
    /// Sets the initial state: brake lights off with their flag cleared, both sounds at volume zero
    /// until Update computes a distance volume, turn lights off, and the engine loop started.
    /// Update relies on the GameControlCenter fetched here.
    /// </summary>
    void Start()
    {
        inbrakeLight = false;
        for (int i = 0; i < brakeLights.Length; i++)
        {
            brakeLights[i].SetActive(false);
        }
        gameControlCenter = GameControlCenter.Singleton();

        //sound
        soundVolume = 0;
        hornSound.volume = soundVolume;
        motoSound.volume = soundVolume;

        //light
        TurnOffTurnLights();

        //play sound
        PlayMotoSound();
    }


    /// <summary>
    /// Shows or hides head and warning lights by setting their local scale to one or zero rather
    /// than activating objects; null slots, as Transform.Find leaves for missing children, are
    /// skipped. Showing resets the lights to scale one whatever scale they had before.
    /// </summary>
    public void ToggleLights(bool lightFlag = false)
    {
        if (lightFlag)
        {
            for (int i = 0; i < headLights.Length; i++)
            {
                if (headLights[i] != null)
                {
                    headLights[i].localScale = Vector3.one;
                }
            }
            for (int i = 0; i < warningLights.Length; i++)
            {
                if (warningLights[i] != null)
                {
                    warningLights[i].localScale = Vector3.one;
                }
            }
        }
        else
        {
            for (int i = 0; i < headLights.Length; i++)
            {
                if (headLights[i] != null)
                {
                    headLights[i].localScale = Vector3.zero;
                }
            }
            for (int i = 0; i < warningLights.Length; i++)
            {
                if (warningLights[i] != null)
                {
                    warningLights[i].localScale = Vector3.zero;
                }
            }
        }
    }

    void Update()
    {
        //trafficNpcLayerAreaCollider 失去碰撞功能时候的灯闪烁
        if (hasBeenCollision && direction == 0)
        {
            // Hazard flash after a collision: left and right turn lights toggle together every
            // TrafficNpcLightFlashInterval seconds, sharing the timer and phase used by
            // lane-change signals.
            changeLaneLightLeftTime -= Time.deltaTime;
            if (changeLaneLightLeftTime <= 0)
            {
                changeLaneLightLeftTime = ConstDataConfigure.TrafficNpcLightFlashInterval;
                inChangeLaneLight = !inChangeLaneLight;

                for (int i = 0; i < turnLeftTLights.Length; i++)
                {
                    turnLeftTLights[i].SetActive(
                        inChangeLaneLight
                    );
                }
                for (int i = 0; i < turnRightLights.Length; i++)
                {
                    turnRightLights[i].SetActive(
                      inChangeLaneLight
                    );
                }
            }
        }

        if (direction != 0 && changeLane != 0)
        {//灯的闪烁控制
            TurnChangeLaneLight();
        }

        // While the game runs, volume comes from the racer-to-car offset through GetSoundVolume.
        // Otherwise it moves toward zero at 0.5 per second of unscaled time, so the fade continues
        // even when time is paused; from 1.0 it reaches 0 in two seconds.
        if (gameControlCenter.currentGameState == GameState.Runing)
        {
            soundVolume = ConstDataConfigure.GetSoundVolume(racerTransform.position - this.MyTransform.position);
        }
        else
        {
            soundVolume = Mathf.MoveTowards(motoSound.volume, 0, 0.5f * Time.unscaledDeltaTime);
        }
        // Both sources get the same volume every frame, the horn included while it is silent.
        hornSound.volume = soundVolume;
        motoSound.volume = soundVolume;
    }

    void FixedUpdate()
    {

        // With direction 0, set by CollisionEnterDeal, the car neither drives, changes lane nor
        // checks ahead.
        if (direction != 0)
        {
            // Rigidbody velocity uses world Vector3.forward, whereas the kinematic branch
            // translates along the car's own forward axis.
            if (gravityControlState)
            {
                //使用Rigidbody来控制速度
                MyRigidbody.velocity = Vector3.forward * currentSpeed * direction;
            }
            else
            {
                MyTransform.Translate(0, 0, currentSpeed * direction * Time.fixedDeltaTime, Space.Self);
            }

            if (changeLane != 0)
            {
                // Local sideways step whose sign is changeLane*direction, so for a car with
                // direction -1 a changeLane of 1 moves it along its local negative x.
                MyTransform.Translate(changeLaneSpeed * Time.fixedDeltaTime * changeLane * direction, 0, 0, Space.Self);

                // Within LanePositionErrorRange of the target, EndChangeLane clears changeLane and
                // the signalling turn lights.
                if (Mathf.Abs(XPosition - changeLaneTargetPosition) < ConstDataConfigure.LanePositionErrorRange)
                {
                    EndChangeLane();//切换车道结束了
                }

                // Abort: if anything is in the trigger or a side probe hits toward the changing
                // side, the target becomes the starting X and the challenger flag is dropped, so
                // RebackChangeLane will not also reverse this change.
                if (triggerInList.Count > 0 || CheckEitherSide(changeLane))
                {//车道碰撞区域交叉，换道。
                    TurnOffTurnLights();
                    changeLaneTargetPosition = initXPosition;
                    changeLaneForChallenger = false;

                    // The sign makes changeLane*direction -1 when the car is right of the start X
                    // and +1 otherwise, since direction squared is 1; e.g. direction -1, XPosition
                    // 3 and start 1 give changeLane 1 and a local step of -1 times the speed.
                    if (XPosition > changeLaneTargetPosition)
                    {
                        changeLane = -1 * direction;
                    }
                    else
                    {
                        changeLane = 1 * direction;
                    }
                }

            }


            //check Forward
            if (CheckForward())
            {
                // Something is ahead and CheckForward has already reduced currentSpeed; brake
                // lights go on and the re-acceleration wait restarts at
                // TrafficNpcAccelerationInterval.
                BrakeDown();

                accelerationTimeLeft = ConstDataConfigure.TrafficNpcAccelerationInterval;
                // Braking can push the speed below zero; clamping stops the car instead of
                // reversing it.
                if (currentSpeed < 0)
                {
                    currentSpeed = 0;
                }
            }
            else
            {
                // Clear ahead: lights go off and the wait counts down, so speed rises only after a
                // full interval has passed with no forward hit.
                BrakeUp();

                accelerationTimeLeft -= Time.fixedDeltaTime;
                if (accelerationTimeLeft < 0)
                {
                    accelerationTimeLeft = 0;
                    // Accelerates only while below TrafficNpcMinHourSpeed converted by
                    // SecondSpeed2HourSpeed, at five times the brake rate (divided by 0.2); the
                    // last step can overshoot that limit by up to one step.
                    if (currentSpeed < (ConstDataConfigure.TrafficNpcMinHourSpeed / ConstDataConfigure.SecondSpeed2HourSpeed))
                    {
                        currentSpeed += (ConstDataConfigure.TrafficNpcBrakeSecondSpeed / 0.2f) * Time.fixedDeltaTime;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Switches every brake light on; returns early when they are already on, so calling it every
    /// physics step costs nothing.
    /// </summary>
    public void BrakeDown()
    {
        if (inbrakeLight)
        {
            return;
        }
        for (int i = 0; i < brakeLights.Length; i++)
        {
            brakeLights[i].SetActive(true);
        }
        inbrakeLight = true;
    }

    /// <summary>
    /// Counterpart of BrakeDown: switches the lights off only when they are on.
    /// </summary>
    public void BrakeUp()
    {
        if (inbrakeLight)
        {
            for (int i = 0; i < brakeLights.Length; i++)
            {
                brakeLights[i].SetActive(false);
            }
            inbrakeLight = false;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Fills existing array slots by child path, so headLights needs at least three slots and
    /// warningLights two; a missing child leaves null in its slot.
    /// </summary>
    public void InitLightTransform()
    {
        headLights[0] = this.MyTransform.Find("Lights/HeadleftLight");
        headLights[1] = this.MyTransform.Find("Lights/HeadrightLight");
        headLights[2] = this.MyTransform.Find("Lights/HeadBeamLight");
        warningLights[0] = this.MyTransform.Find("Lights/LeftWarningLight");
        warningLights[1] = this.MyTransform.Find("Lights/RightWarningLight");
    }

    /// <summary>
    /// Keeps the magnitude of the shadow's current local x and z and applies the signs of direction
    /// and the offsets, so repeated calls don't compound. E.g. local x -0.4 with rightOffset 1
    /// gives -0.4 for direction -1 and 0.4 for direction 1; offsets other than ±1 also scale the
    /// distance.
    /// </summary>
    public void SetShadowPosition(float rightOffset, float forwardOffset)
    {
        shadowLocalPosition = shadowSprite.localPosition;
        shadowLocalPosition.x = direction * rightOffset * Mathf.Abs(shadowLocalPosition.x);
        shadowLocalPosition.y = shadowSprite.localPosition.y;
        shadowLocalPosition.z = direction * forwardOffset * Mathf.Abs(shadowLocalPosition.z);
        shadowSprite.localPosition = shadowLocalPosition;
    }
    /// <summary>
    /// Sets the world-space height of headLights[2], the beam light in InitLightTransform's layout;
    /// x and z are kept.
    /// </summary>
    public void SetHeadBeamLightHeight(float heigh)
    {
        Vector3 beamPosition = headLights[2].position;

        beamPosition.y = heigh;

        headLights[2].position = beamPosition;
    }

    /// <summary>
    /// Builds fifteen probe markers under a new child object. There are three columns (x -1 left
    /// edge, 0 centre, 1 right edge of the box collider) across five rows (y 1 front edge, 2 at 30%
    /// forward, 0 centre, -2 at 30% back, -1 rear edge), all offset by the collider centre. Each is
    /// named with its list index, sorted by that number, then raised by
    /// TrafficNpcRaycastHeightOffset.
    /// </summary>
    public void InitPropertyLocation()
    {

        locationPropertyAccessor.Clear();

        Transform locationPropertyParent = new GameObject("locationPropertys").transform;
        locationPropertyParent.parent = this.MyTransform;
        locationPropertyParent.localPosition = Vector3.zero;
        Vector3 size = trafficNpcBoxCollider.size;
        npcWidth = size.x;
        npcLength = size.z;
        //scale
        size.x = Mathf.Abs(size.x);
        size.y = Mathf.Abs(size.y);
        size.z = Mathf.Abs(size.z);

        Vector3 center = trafficNpcBoxCollider.center;

        PropertyAccessor subPro = null;

        subPro = new GameObject("(0, 1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        // Set in world space after parenting, so the marker keeps this offset from the car as it
        // moves.
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (center.x) + this.MyTransform.forward * (size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(0, 1).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(0, 2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (center.x) + this.MyTransform.forward * (size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(0, 2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(0, 0)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (center.x) + this.MyTransform.forward * (center.z);
        subPro.name = GetPropertyLocationArrayIndex(0, 0).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(0, -2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (center.x) + this.MyTransform.forward * (-size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(0, -2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(0, -1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (center.x) + this.MyTransform.forward * (-size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(0, -1).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(1, 1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (size.x * 0.5f + center.x) + this.MyTransform.forward * (size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(1, 1).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(1, 2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (size.x * 0.5f + center.x) + this.MyTransform.forward * (size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(1, 2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(1, 0)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (size.x * 0.5f + center.x) + this.MyTransform.forward * (center.z);
        subPro.name = GetPropertyLocationArrayIndex(1, 0).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(1, -2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (size.x * 0.5f + center.x) + this.MyTransform.forward * (-size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(1, -2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(1, -1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (size.x * 0.5f + center.x) + this.MyTransform.forward * (-size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(1, -1).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(-1, 1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (-size.x * 0.5f + center.x) + this.MyTransform.forward * (size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(-1, 1).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(-1, 2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (-size.x * 0.5f + center.x) + this.MyTransform.forward * (size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(-1, 2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(-1, 0)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (-size.x * 0.5f + center.x) + this.MyTransform.forward * (center.z);
        subPro.name = GetPropertyLocationArrayIndex(-1, 0).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(-1, -2)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (-size.x * 0.5f + center.x) + this.MyTransform.forward * (-size.z * 0.3f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(-1, -2).ToString();
        locationPropertyAccessor.Add(subPro);

        subPro = new GameObject("(-1, -1)").AddComponent<PropertyAccessor>();
        subPro.MyTransform.parent = locationPropertyParent;
        subPro.MyTransform.position = this.MyTransform.position + this.MyTransform.right * (-size.x * 0.5f + center.x) + this.MyTransform.forward * (-size.z * 0.5f + center.z);
        subPro.name = GetPropertyLocationArrayIndex(-1, -1).ToString();
        locationPropertyAccessor.Add(subPro);


        // Parses the index names written above, so after the sort each marker sits at the index
        // its name holds, which GetLocationPropertyAccessor relies on.
        locationPropertyAccessor.Sort((PropertyAccessor a, PropertyAccessor b) =>
        {
            return int.Parse(a.name) - int.Parse(b.name);
        });

        for (int i = 0; i < locationPropertyAccessor.Count; i++)
        {
            // Raised after sorting so rays start above the ground; without this the grid sits at
            // the transform's height, since the collider centre's y is not used.
            locationPropertyAccessor[i].MyTransform.position = locationPropertyAccessor[i].MyTransform.position + (Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset);
        }
    }

    /// <summary>
    /// Returns the smallest (x) and largest (y) XPosition among the four corner markers, giving the
    /// car's current extent across X; InitPropertyLocation must have run. Starting from MaxValue
    /// and MinValue lets the first corner set both bounds.
    /// </summary>
    public Vector2 BusyXSpace()
    {
        busySpaceVector.x = float.MaxValue;
        busySpaceVector.y = float.MinValue;

        float tempValue = 0;

        tempValue = GetLocationPropertyAccessor(-1, 1).XPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(1, 1).XPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(-1, -1).XPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(1, -1).XPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        return busySpaceVector;
    }
    /// <summary>
    /// Same as BusyXSpace, using the YPosition of the four corners.
    /// </summary>
    public Vector2 BusyYSpace()
    {
        busySpaceVector.x = float.MaxValue;
        busySpaceVector.y = float.MinValue;

        float tempValue = 0;
        tempValue = GetLocationPropertyAccessor(-1, 1).YPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(1, 1).YPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(-1, -1).YPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        tempValue = GetLocationPropertyAccessor(1, -1).YPosition;
        if (tempValue < busySpaceVector.x)
        { busySpaceVector.x = tempValue; }
        if (tempValue > busySpaceVector.y)
        { busySpaceVector.y = tempValue; }

        return busySpaceVector;
    }

    /// <summary>
    /// Maps grid coordinates into the sorted marker list; only x in -1..1 and y in -2..2 are built,
    /// and other pairs land on the wrong marker or outside the list.
    /// </summary>
    public PropertyAccessor GetLocationPropertyAccessor(int xIndex, int yIndex)
    {
        return locationPropertyAccessor[GetPropertyLocationArrayIndex(xIndex, yIndex)];
    }

    /// <summary>
    /// Rows y -1, 0 and 1 give x+1+(y+1)*3, so indices 0 to 8 (e.g. (1,1) gives 1+2+6-1 = 8); y 2
    /// gives x+13, so 12 to 14; y -2 gives x+10, so 9 to 11. Each of the fifteen built pairs gets a
    /// distinct index in 0..14.
    /// </summary>
    public int GetPropertyLocationArrayIndex(int xIndex, int yIndex)
    {
        int index = 0;
        if (yIndex > 1 || yIndex < -1)
        {
            if (yIndex > 1)
            {
                index = xIndex + 2 + yIndex * 2 * 3;
            }
            else
            {
                index = xIndex + 2 + ((-yIndex) * 2 - 1) * 3;
            }

        }
        else
        {
            index = xIndex + 2 + (yIndex + 1) * 3;
        }
        return index - 1;
    }
    /// <summary>
    /// Casts forward rays of TrafficNpcRaycastForwardDistance from the right-front, centre-front
    /// and left-front markers in that order. The first ray that hits a non-racer collider calls
    /// ForwardBrake with the vector from ray start to hit point and returns true, skipping the
    /// remaining rays; a racer-layer hit lets the search go on.
    /// </summary>
    public bool CheckForward()
    {
        forwardBrakeHit = false;
        tightRayDistance = ConstDataConfigure.TrafficNpcRaycastForwardDistance;
        RaycastHit raycastHit;
        Vector3 raycastStartPosition = GetLocationPropertyAccessor(1, 1).MyTransform.position;
        Vector3 raycastHitPoint = Vector3.zero;
        if (Physics.Raycast(raycastStartPosition,
            this.MyTransform.forward, out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                raycastHitPoint = raycastHit.point - raycastStartPosition;
                ForwardBrake(tightRayDistance, raycastHitPoint);
                forwardBrakeHit = true; return forwardBrakeHit;
            }
        }

        raycastStartPosition = GetLocationPropertyAccessor(0, 1).MyTransform.position;
        if (Physics.Raycast(raycastStartPosition,
            this.MyTransform.forward, out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                raycastHitPoint = raycastHit.point - raycastStartPosition;
                ForwardBrake(tightRayDistance, raycastHitPoint);
                forwardBrakeHit = true; return forwardBrakeHit;
            }
        }

        raycastStartPosition = GetLocationPropertyAccessor(-1, 1).MyTransform.position;
        if (Physics.Raycast(raycastStartPosition,
            this.MyTransform.forward, out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                raycastHitPoint = raycastHit.point - raycastStartPosition;
                ForwardBrake(tightRayDistance, raycastHitPoint);
                forwardBrakeHit = true; return forwardBrakeHit;
            }
        }

        return forwardBrakeHit;
    }
    /// <summary>
    /// Lowers currentSpeed by TrafficNpcBrakeSecondSpeed per second, scaled by checkDistance over
    /// the hit distance (floored at TrafficNpcRaycastMinDistance) and by a tier factor: 0.5 beyond
    /// half the check distance, 1 beyond a quarter, 4 beyond an eighth, 16 closer. E.g.
    /// checkDistance 20 with a hit at 12 gives 0.5*20/12, about 0.83 times the brake rate; a hit at
    /// 3 gives 4*20/3, about 26.7 times, if the floor is below 3.
    /// </summary>
    public void ForwardBrake(float checkDistance, Vector3 hitDistanceVector)
    {//碰撞时降速的计算规则
        if (hitDistanceVector.magnitude > checkDistance / 2.0f)//检测距离的距离范围的1/2
        {

            currentSpeed -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 0.5f * (checkDistance / (Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude))) * Time.fixedDeltaTime;
        }
        else if (hitDistanceVector.magnitude > checkDistance / 4.0f)
        {
            currentSpeed -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * (checkDistance / (Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude))) * Time.fixedDeltaTime;
        }
        else if (hitDistanceVector.magnitude > checkDistance / 8.0f)
        {
            currentSpeed -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 4.0f * (checkDistance / (Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude))) * Time.fixedDeltaTime;
        }
        else
        {
            currentSpeed -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 16.0f * (checkDistance / (Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude))) * Time.fixedDeltaTime;
        }

    }
    /// <summary>
    /// Probes toward one side; the parameter shadows the field direction, with +1 for local right
    /// and -1 for left. Straight side-distance rays go out from the side's middle marker and, for
    /// colliders longer than 5 along z, from the 30% forward and back markers. Then rays of side
    /// distance times TrafficNpcRaycastSideScale go from the front and rear corners, angled forward
    /// and backward by TrafficNpcRaycastSideAngle. The first non-racer hit returns true.
    /// </summary>
    public bool CheckEitherSide(int direction)
    {//检测侧向碰撞
        tightRayDistance = ConstDataConfigure.TrafficNpcRaycastSideDistance;
        sideBrakeHit = false;
        RaycastHit raycastHit;
        Vector3 raycastStartPosition = GetLocationPropertyAccessor(1 * direction, 0).MyTransform.position;
        Vector3 raycastDirection = this.MyTransform.right * direction;
        if (Physics.Raycast(raycastStartPosition, raycastDirection,
           out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                sideBrakeHit = true;
                return sideBrakeHit;
            }
        }

        if (Mathf.Abs(trafficNpcBoxCollider.size.z) > 5)//狭长的碰撞区域，加大宽度处理范围
        {

            raycastStartPosition = GetLocationPropertyAccessor(1 * direction, 2).MyTransform.position;
            raycastDirection = this.MyTransform.right * direction;
            if (Physics.Raycast(raycastStartPosition, raycastDirection,
               out raycastHit, tightRayDistance, raycastLayers))
            {
                if (CheckRaycastHit(raycastHit.collider))
                {
                    sideBrakeHit = true;
                    return sideBrakeHit;
                }
            }

            raycastStartPosition = GetLocationPropertyAccessor(1 * direction, -2).MyTransform.position;
            raycastDirection = this.MyTransform.right * direction;
            if (Physics.Raycast(raycastStartPosition, raycastDirection,
               out raycastHit, tightRayDistance, raycastLayers))
            {
                if (CheckRaycastHit(raycastHit.collider))
                {
                    sideBrakeHit = true;
                    return sideBrakeHit;
                }
            }
        }

        tightRayDistance = ConstDataConfigure.TrafficNpcRaycastSideDistance * ConstDataConfigure.TrafficNpcRaycastSideScale;

        //检测侧前方和侧后方
        raycastStartPosition = GetLocationPropertyAccessor(1 * direction, 1).MyTransform.position;
        // Unity's AngleAxis turns clockwise seen from above, so a negative angle tilts the right
        // vector toward forward; multiplying both the angle and the vector by direction keeps the
        // front ray tilted forward on either side.
        raycastDirection = Quaternion.AngleAxis(-ConstDataConfigure.TrafficNpcRaycastSideAngle * direction, MyTransform.up) * this.MyTransform.right * direction;
        if (Physics.Raycast(raycastStartPosition, raycastDirection,
           out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                sideBrakeHit = true;
                return sideBrakeHit;
            }
        }

        raycastStartPosition = GetLocationPropertyAccessor(1 * direction, -1).MyTransform.position;
        raycastDirection = Quaternion.AngleAxis(ConstDataConfigure.TrafficNpcRaycastSideAngle * direction, MyTransform.up) * this.MyTransform.right * direction;
        if (Physics.Raycast(raycastStartPosition, raycastDirection, out raycastHit, tightRayDistance, raycastLayers))
        {
            if (CheckRaycastHit(raycastHit.collider))
            {
                sideBrakeHit = true; return sideBrakeHit;
            }
        }

        return sideBrakeHit;
    }

    /// <summary>
    /// Counts any hit except a racer-layer collider as an obstacle, so the racer never makes
    /// traffic brake or abort a lane change; raycastLayers decides which layers can be hit at all.
    /// </summary>
    public bool CheckRaycastHit(Collider raycastHitCollider)
    {//检测其他车辆
        if (TrafficRacerLayersAndTags.IsRacerLayerCollider(raycastHitCollider))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts a one-lane sideways move toward changeLaneDir. The target is the lane centre for
    /// laneIndex shifted by two per step times direction; e.g. laneIndex 3, changeLaneDir 1 and
    /// direction -1 give GetRoadLaneCenterXOffset(1). laneIndex itself is not updated here.
    /// </summary>
    public void BeginChangeLane(int changeLaneDir, bool challengerFlag = false)
    {
        if (challengerFlag)
        {
            // Uses changeLane before it is reassigned below, so with no change in progress this
            // records laneIndex itself.
            changeLaneForChallengerTargetOldLaneIndex = laneIndex + changeLane * direction;
            changeLaneForChallengerTargetOldLaneDirection = changeLaneDir;
        }

        changeLaneForChallenger = challengerFlag;

        changeLaneLightLeftTime = ConstDataConfigure.TrafficNpcLightFlashInterval;

        initXPosition = XPosition;
        changeLane = changeLaneDir;
        changeLaneTargetPosition = ConstDataConfigure.GetRoadLaneCenterXOffset(laneIndex + (changeLane * direction) * 2);
        // Turns off automatic overtaking changes once any change has started.
        enableChangeLaneAction = false;

    }
    /// <summary>
    /// Reverses a lane change begun with challengerFlag: it restores the recorded lane index and
    /// starts a non-challenger change in the opposite direction, so the target is recomputed from
    /// the old lane. It has no effect on ordinary or already aborted changes.
    /// </summary>
    public void RebackChangeLane()
    {
        if (!changeLaneForChallenger)
        {
            return;
        }
        //回退
        TurnOffTurnLights();
        Debug.Log("Reback changeLane : " + this.gameObject.name);
        changeLaneForChallenger = false;

        laneIndex = changeLaneForChallengerTargetOldLaneIndex;

        BeginChangeLane(changeLaneForChallengerTargetOldLaneDirection * -1, false);

    }
    /// <summary>
    /// Called from Update while the car drives and changes lane; every flash interval it toggles
    /// only the turn lights on the changeLane side, and any changeLane other than ±1 switches all
    /// turn lights off instead.
    /// </summary>
    private void TurnChangeLaneLight()
    {
        if (changeLane == 0)
        {
            return;
        }
        //z直接开启变道灯光
        changeLaneLightLeftTime -= Time.deltaTime;
        if (changeLaneLightLeftTime <= 0)
        {
            changeLaneLightLeftTime = ConstDataConfigure.TrafficNpcLightFlashInterval;
            inChangeLaneLight = !inChangeLaneLight;
            if (changeLane == 1)
            {
                for (int i = 0; i < turnRightLights.Length; i++)
                {
                    turnRightLights[i].SetActive(inChangeLaneLight);
                }
            }
            else if (changeLane == -1)
            {
                for (int i = 0; i < turnLeftTLights.Length; i++)
                {
                    turnLeftTLights[i].SetActive(inChangeLaneLight);
                }
            }
            else
            {
                TurnOffTurnLights();
            }
        }

    }

    /// <summary>
    /// Switches both turn-light sets off and resets the phase and timer, so the next signal turns
    /// on one full interval after it starts.
    /// </summary>
    public void TurnOffTurnLights()
    {//关闭灯光
        changeLaneLightLeftTime = ConstDataConfigure.TrafficNpcLightFlashInterval;
        inChangeLaneLight = false;
        for (int i = 0; i < turnLeftTLights.Length; i++)
        {
            turnLeftTLights[i].SetActive(inChangeLaneLight);
        }
        for (int i = 0; i < turnRightLights.Length; i++)
        {
            turnRightLights[i].SetActive(inChangeLaneLight);
        }
    }

    /// <summary>
    /// Switches off only the side that was signalling, resets the flash state, and sets changeLane
    /// to 0, which stops the sideways motion in FixedUpdate and the flashing in Update.
    /// </summary>
    public void EndChangeLane()
    {//关闭灯光，并且结束变道记录
        changeLaneLightLeftTime = ConstDataConfigure.TrafficNpcLightFlashInterval;
        inChangeLaneLight = false;
        if (changeLane > 0)
        {
            for (int i = 0; i < turnRightLights.Length; i++)
            {
                turnRightLights[i].SetActive(inChangeLaneLight);
            }
        }
        else if (changeLane < 0)
        {
            for (int i = 0; i < turnLeftTLights.Length; i++)
            {
                turnLeftTLights[i].SetActive(inChangeLaneLight);
            }
        }
        changeLane = 0;
    }

    /// <summary>
    /// Tracks only non-trigger colliders on racer, traffic or challenge layers, and each one forces
    /// Rigidbody control; other colliders and trigger volumes are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (TrafficRacerLayersAndTags.IsRacerLayerCollider(other) && !other.isTrigger)
        {

            triggerInList.Add(other);
            ChangeControlState(true);
        }
        else if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
        {

            triggerInList.Add(other);
            ChangeControlState(true);
        }
        else if (TrafficRacerLayersAndTags.IsChallengeNpcLayerCollider(other) && !other.isTrigger)
        {

            triggerInList.Add(other);
            ChangeControlState(true);
        }
    }

    /// <summary>
    /// Removes the leaving collider and asks for kinematic control once no tracked collider
    /// remains; ChangeControlState still keeps physics on while npcCollision is true.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (TrafficRacerLayersAndTags.IsRacerLayerCollider(other) && !other.isTrigger)
        {
            triggerInList.Remove(other);
            if (triggerInList.Count <= 0)
            {
                ChangeControlState(false);
            }
        }
        else if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
        {
            triggerInList.Remove(other);
            if (triggerInList.Count <= 0)
            {
                ChangeControlState(false);
            }
        }
        else if (TrafficRacerLayersAndTags.IsChallengeNpcLayerCollider(other) && !other.isTrigger)
        {
            triggerInList.Remove(other);
            if (triggerInList.Count <= 0)
            {
                ChangeControlState(false);
            }
        }
    }

    /// <summary>
    /// Switches between kinematic translation and Rigidbody physics and carries speed across.
    /// Entering physics writes currentSpeed into ZVelocity; leaving reads ZVelocity back, zeroes
    /// the velocity and makes the body kinematic. A kinematic request is overridden while
    /// triggerInList has entries or npcCollision is true, and a request matching the current state
    /// returns early.
    /// </summary>
    public void ChangeControlState(bool gravityControl = false)
    {
        if (triggerInList.Count > 0 || npcCollision)
        {
            gravityControl = true;
        }

        if (gravityControl == gravityControlState)
        {
            return;
        }

        if (gravityControl == true)
        {//gravity Control

            MyRigidbody.isKinematic = false;

            ZVelocity = currentSpeed;
        }
        else
        {
            currentSpeed = ZVelocity;
            MyRigidbody.velocity = Vector3.zero;
            MyRigidbody.isKinematic = true;
        }
        gravityControlState = gravityControl;
    }
    /// <summary>
    /// Only collisions with other traffic cars start the crash handling.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collision.collider))
        {
            CollisionEnterDeal(true);
        }
    }

    /// <summary>
    /// Puts the car into its crashed state: the horn loop starts on the first call only, speed
    /// drops to zero, crash drag values apply, and direction 0 stops FixedUpdate driving and starts
    /// hazard flashing in Update. It also forces physics control and turns brake lights on. Passing
    /// false for npcCollisionFlag lets ChangeControlState return to kinematic later, once no
    /// trigger contact remains.
    /// </summary>
    public void CollisionEnterDeal(bool npcCollisionFlag = true)
    {
        if (!hasBeenCollision)
        {
            HornInvoke();//喇叭鸣叫
        }
        hasBeenCollision = true;
        npcCollision = npcCollisionFlag;
        currentSpeed = 0;
        MyRigidbody.drag = ConstDataConfigure.TrafficNpcRigidbodyDrag;
        MyRigidbody.angularDrag = ConstDataConfigure.TrafficNpcRigidbodyAngleDrag;
        direction = 0;
        ChangeControlState(true);
        BrakeDown();
    }
    void OnCollisionExit(Collision collisionInfo)
    {

    }


    /// <summary>
    /// Plays the horn, muted when sound is off, then schedules itself again by name through Invoke
    /// after hornLoopIntervalTime, so it repeats; no method here calls CancelInvoke.
    /// </summary>
    void HornInvoke()
    {
        hornSound.mute = !ConstDataConfigure.soundOn;
        hornSound.volume = soundVolume;
        hornSound.Play();
        Invoke("HornInvoke", hornLoopIntervalTime);
    }
    /// <summary>
    /// Restarts the engine sound as a loop from the beginning, stopping it first if it is playing;
    /// mute follows ConstDataConfigure.soundOn as it stands at the moment of the call.
    /// </summary>
    void PlayMotoSound()
    {
        motoSound.mute = !ConstDataConfigure.soundOn;
        motoSound.volume = soundVolume;
        motoSound.loop = true;
        if (motoSound.isPlaying)
        {
            motoSound.Stop();
        }
        motoSound.Play();
    }
}
