/*
 * Each frame, keeps a marker on the current challenge NPC and picks one of two displays by how far
 * ahead the NPC is. When the NPC is beyond the racer camera's forward view distance, a ground
 * arrow is placed at that distance and turned toward the NPC, and RunRoadArrow cycles its lights.
 * Otherwise a head arrow with the NPC's name floats above its collider, scaled and tinted by
 * camera distance. Init must run before Update to cache the cameras. SetNewChallenger starts a
 * frame countdown, after which FreshNameBackdrop fits the backdrop to the name's width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeNpcArrow : MonoBehaviour
{
    /// <summary>
    /// Frames left before the name backdrop is refitted. Update counts it down only while it is
    /// positive and refits once when it reaches zero; it then stays at zero until SetNewChallenger
    /// restarts it.
    /// </summary>
    public int calculateLeftFrame = ConstDataConfigure.CalculateLeftFrameInterval;
    public GameControlCenter gameControlCenter;
    public RacerCameraControl racerCamera;

    public Camera sceneCamera;
    public Transform sceneCameraTransform;
    public Camera uiCamera;

    public ChallengeNpc targetChallengeNpc;
    public bool showHeadArrow;
    public Transform headArrowTransformParent;
    public Vector3 headArrowPositionOffset;
    public float challengeNpcHeight;
    public tk2dTextMesh challengeName;
    public MeshFilter challengeNameMeshFilter;
    public tk2dSprite challengeNameBackdrop;
    public MeshFilter challengeNameBackdropMeshFilter;

    public tk2dSprite headArrow;
    public bool headArrowGradualChangeColor;
    public Vector3 headArrowZoomOutScale;
    public Vector3 headArrowZoomInScale;
    private Vector3 headArrowZoomTargetVector3;

    public Color headArrowZoomOutColor;
    public Color headArrowZoomInColor;
    private Color headArrowZoomTargetColor;

    public float cameraDistance;
    public float percentLerp;
    public Vector2 cameraDistaceLimitRange;

    public float roadArrowLightFlashInterval = 0.5f;
    public bool showRoadArrow;
    public Transform roadArrowTransformParent;
    public tk2dSprite roadArrow;
    public bool roadArrowChangleLane = true;
    public bool roadArrowRotation = true;
    public tk2dSprite[] roadArrowLight;
    public float roadArrowLightFlashLeftTime;
    public bool resetRoadArrowLight;
    public int resetRoadArrowLightIndex;
    public int currentRoadArrowLightIndex;
    public Vector3 roadArrowPositionOffset;
    private Vector3 targetPosition;
    private Vector3 targetForward;

    // Update is called once per frame
    void Update()
    {
        if (targetChallengeNpc != null)
        {
            if (calculateLeftFrame > 0)
            {
                --calculateLeftFrame;
                if (calculateLeftFrame <= 0)
                {
                    FreshNameBackdrop();
                }	
            }
            // True when the NPC is farther ahead than the camera's forward view distance, which
            // selects the road arrow; otherwise the head arrow is shown.
            if (targetChallengeNpc.ZPosition - racerCamera.ZPosition>racerCamera.GetCurentCameraForardDistance())
            {
                // 获取当前摄像机视距距离，根据world distance刻度将箭头拉近至视线内距离，决定箭头水平坐标（变道中除外）
                headArrowZoomTargetVector3 = Vector3.right;
                // A scale of (1, 0, 0) flattens the head arrow, the name and their parent to zero
                // height and depth, which hides them without disabling them.
                headArrowZoomTargetVector3.x = 1;
                headArrow.scale = headArrowZoomTargetVector3;
                challengeName.scale = headArrowZoomTargetVector3;
                headArrowTransformParent.localScale = headArrowZoomTargetVector3;
                showHeadArrow = false;

                roadArrow.scale = Vector3.one;
                roadArrowTransformParent.localScale = Vector3.one;
                targetPosition = roadArrowPositionOffset;
                // Puts the road arrow at the far edge of the camera's forward distance, shifted by
                // the offset.
                targetPosition.z += racerCamera.ZPosition + racerCamera.GetCurentCameraForardDistance();
                if (roadArrowChangleLane)
                {
                    targetPosition.x = targetChallengeNpc.XPosition;
                }
                roadArrowTransformParent.position = targetPosition;
                targetForward = targetChallengeNpc.MyTransform.position - roadArrowTransformParent.position;
                // Zeroing y keeps the turn on the horizontal plane, so the road arrow yaws toward
                // the NPC without tilting.
                targetForward.y = 0;
                if (roadArrowRotation)
                {
                    roadArrowTransformParent.forward = targetForward;
                }
                RunRoadArrow();
            }
            else
            {
                roadArrow.scale = Vector3.zero;
                roadArrowTransformParent.localScale = Vector3.zero;
                showHeadArrow = true;
                showRoadArrow = false;
                challengeName.scale = Vector3.one;
                headArrow.scale = Vector3.one;
                headArrowTransformParent.localScale = Vector3.one;

                // override npc target position
                targetPosition = targetChallengeNpc.MyTransform.position + headArrowPositionOffset + Vector3.up * challengeNpcHeight;
                headArrowTransformParent.position = targetPosition;
                // normal using
                targetForward = targetPosition - sceneCameraTransform.position;
                // Zeroing x drops the sideways part of the camera-to-arrow direction, so the head
                // arrow tilts with camera height but never turns sideways.
                targetForward.x = 0;
                headArrowTransformParent.forward = targetForward.normalized;
                cameraDistance = targetForward.magnitude;

                // Distances at or below the near limit take the zoom-in look, and distances at or
                // above the far limit take the zoom-out look. The else branch is reached only
                // strictly between the two limits, so its divisor is positive. Example: a range of
                // (10, 30) and a distance of 20 give percentLerp 0.5, halfway between both scales
                // and both colours.
                if (cameraDistance <= cameraDistaceLimitRange.x)
                {
                    headArrowZoomTargetVector3 = headArrowZoomInScale;
                    headArrowZoomTargetColor = headArrowZoomInColor;
                }
                else if (cameraDistance >= cameraDistaceLimitRange.y)
                {
                    headArrowZoomTargetVector3 = headArrowZoomOutScale;
                    headArrowZoomTargetColor = headArrowZoomOutColor;
                }
                else
                {
                    percentLerp = (cameraDistance - cameraDistaceLimitRange.x) / (cameraDistaceLimitRange.y - cameraDistaceLimitRange.x);
                    headArrowZoomTargetVector3 = Vector3.Lerp(headArrowZoomInScale, headArrowZoomOutScale, percentLerp);
                    headArrowZoomTargetColor = Color.Lerp(headArrowZoomInColor, headArrowZoomOutColor, percentLerp);
                }
                headArrowTransformParent.localScale = headArrowZoomTargetVector3;
                challengeName.color = headArrowZoomTargetColor;
                challengeNameBackdrop.color = headArrowZoomTargetColor;

                // The name and backdrop always take the distance colour; the arrow takes it only
                // when this flag is set.
                if (headArrowGradualChangeColor)
                {
                    headArrow.color = headArrowZoomTargetColor;
                }
            }
        }
        else
        {
            // With no target, every sprite is scaled to zero so nothing shows.
            roadArrowTransformParent.localScale = Vector3.zero;
            challengeName.scale = Vector3.zero;
            headArrow.scale = Vector3.zero;
            roadArrow.scale = Vector3.zero;
        }
    }

    /// <summary>
    /// Caches the racer camera, its current view camera and the UI camera from gameControlCenter,
    /// which must already be assigned. Update uses racerCamera and sceneCameraTransform, so this
    /// must run first. All road lights start hidden, so none shows until the first flash step.
    /// </summary>
    public void Init()
    {
        racerCamera = gameControlCenter.racerCamera;
        sceneCamera = gameControlCenter.racerCamera.currentRacerView;
        sceneCameraTransform = sceneCamera.transform;
        uiCamera = gameControlCenter.UICamera;
        for (int i = 0; i < roadArrowLight.Length; ++i)
        {
            roadArrowLight[i].scale = Vector3.zero;
        }
    }

    /// <summary>
    /// Keeps one road light lit at a time, stepping every roadArrowLightFlashInterval seconds and
    /// wrapping to zero after the last; with three lights the lit index goes 0, 1, 2, 0.
    /// showRoadArrow is false on the first call after the head arrow was shown, so the optional
    /// jump to resetRoadArrowLightIndex and the timer restart happen once per road-arrow stretch.
    /// Because the step advances before lighting, the first light lit after a reset is the one
    /// after the reset index.
    /// </summary>
    public void RunRoadArrow()
    {
        if (roadArrowLight.Length < 1)
        {
            return;
        }
        if (!showRoadArrow && resetRoadArrowLight)
        {
            if (resetRoadArrowLightIndex < roadArrowLight.Length)
            {
                roadArrowLight[currentRoadArrowLightIndex].scale = Vector3.zero;
                currentRoadArrowLightIndex = resetRoadArrowLightIndex;
            }
            roadArrowLightFlashLeftTime = roadArrowLightFlashInterval;
        }
        roadArrowLightFlashLeftTime -= Time.deltaTime;
        if (roadArrowLightFlashLeftTime < 0)
        {
            roadArrowLightFlashLeftTime = roadArrowLightFlashInterval;
            roadArrowLight[currentRoadArrowLightIndex].scale = Vector3.zero;
            currentRoadArrowLightIndex++;
            if (currentRoadArrowLightIndex >= roadArrowLight.Length)
            {
                currentRoadArrowLightIndex = 0;
            }
            roadArrowLight[currentRoadArrowLightIndex].scale = Vector3.one;
        }
        showRoadArrow = true;
    }

    /// <summary>
    /// Switches the marker to a new NPC. It sets the name, stores the collider's top as
    /// challengeNpcHeight and resets the backdrop's x scale to 1. It also restarts the countdown,
    /// so FreshNameBackdrop runs after ConstDataConfigure.CalculateLeftFrameInterval Update calls.
    /// Example: a collider size.y of 2 and a center.y of 0.5 give a height of 1.5.
    /// </summary>
    public void SetNewChallenger(ChallengeNpc target)
    {
        targetChallengeNpc = target;
        challengeName.text = targetChallengeNpc.performance.RacerName;
        challengeNpcHeight = targetChallengeNpc.challengeNpcBoxCollider.size.y * 0.5f + targetChallengeNpc.challengeNpcBoxCollider.center.y;
        // headArrowZoomTargetVector3 serves here only as a scratch vector; just its x changes.
        headArrowZoomTargetVector3 = challengeNameBackdrop.scale;
        headArrowZoomTargetVector3.x = 1;
        challengeNameBackdrop.scale = headArrowZoomTargetVector3;
        calculateLeftFrame = ConstDataConfigure.CalculateLeftFrameInterval;
    }

    /// <summary>
    /// Stretches the backdrop to the name's rendered width, which is the name mesh width times the
    /// name's local x scale, and shifts it left by half that width. Example: a name mesh 4 wide at
    /// scale 0.5 renders 2 wide, so over a backdrop mesh 1 wide the backdrop gets x scale 2 and x
    /// position -1.
    /// </summary>
    private void FreshNameBackdrop()
    {
        challengeNameBackdrop.XLocalPosition = -challengeNameMeshFilter.sharedMesh.bounds.size.x / 2 * challengeName.MyTransform.localScale.x;
        headArrowZoomTargetVector3 = challengeNameBackdrop.scale;
        headArrowZoomTargetVector3.x = challengeNameMeshFilter.sharedMesh.bounds.size.x * challengeName.MyTransform.localScale.x / challengeNameBackdropMeshFilter.sharedMesh.bounds.size.x;
        challengeNameBackdrop.scale = headArrowZoomTargetVector3;
    }
}
