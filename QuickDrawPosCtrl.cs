/*
 * Drives the cameras and positions of a quick-draw duel. It holds the scene transforms, switches
 * the entry and draw camera rigs on and off, and plays named clips on their legacy Animation
 * components. It also works out positions on a circle around DrawCenterPos. Callers run Init
 * first. During the duel they enable, attach and animate the rigs, and use CanMove and
 * GetCircleMovePos to keep each side within allowed angles. Each UpdateCanShootAi call rewrites
 * the shared canShootAI flag and may show a tutorial hint. FinishGame reattaches the draw rig and
 * turns both rigs off.
 */
using UnityEngine;

public class QuickDrawPosCtrl : MonoInstance<QuickDrawPosCtrl>
{
    //枪桌进场点
    public Transform MissionReceivePos;
    //进场摄像机
    public Transform CamEnterParent;
    public Camera CamEnter;
    //出枪摄像机
    public Transform CamDrawParent;
    public Camera CamDraw;
    public Transform CamDrawPos;
    //出枪动画：椭圆中心点
    public Transform DrawCenterPos;
    //出枪动画：椭圆边上的点们
    public Transform PlayerStartPos;
    public Transform PlayerDrawPos;
    public Transform EnemyStartPos;
    public Transform EnemyDrawPos;
    //出枪动画，移动效果
    public GameObject ObjectMove;
    public GameObject ObjectMoveParent;

    /// <summary>
    /// Clip names looked up on CamEnter, CamDraw and ObjectMove; each must match a clip on the
    /// component that plays it.
    /// </summary>
    private string DrawChangeField = "DrawChangeField";
    private string Fly2DrawPos = "Fly2DrawPos";
    private string Fly2ShowPlayerDie = "Fly2ShowPlayerDie";
    private string Fly2ShowAIDie = "Fly2ShowAIDie";
    private string MoveRight = "duelMove_R_dummy";
    private string MoveLeft = "duelMove_L_dummy";

    //根据位置判断当前是否可以射击AI
    public bool canShootAI = true;
    /// <summary>
    /// Inclusive signed-angle bounds that UpdateCanShootAi uses to set canShootAI.
    /// </summary>
    float canShootMinAngle = -20;
    float canShootMaxAngle = 20;
    /// <summary>
    /// Picks which side moves and in which direction, so CanMove knows which draw point to measure
    /// from and which angle bound to test.
    /// </summary>
    public enum MoveType
    {
        AIMoveLeft,
        AIMoveRight,
        MyMoveLeft,
        MyMoveRight,
    } 
    public static QuickDrawPosCtrl GetInstance()
    {
        return MonoInstance<QuickDrawPosCtrl>.instance;
    }

    /// <summary>
    /// Both rigs start off; the duel flow switches them on when needed.
    /// </summary>
    public void Init()
    {
        SetEnterCamEnable(false);
        SetDrawCamEnable(false);
    }

    /// <summary>
    /// The draw rig is parented back under CamDrawPos before it is disabled, so it does not stay
    /// attached to whatever transform it was following.
    /// </summary>
    public void FinishGame()
    {
        SetDrawCamFollow(null);
        SetEnterCamEnable(false);
        SetDrawCamEnable(false);
    }

    /// <summary>
    /// Returns false and leaves pos as passed in when no entry point is assigned in the scene.
    /// </summary>
    public bool GetMissionReceivePos(ref Vector3 pos)
    {
        if (MissionReceivePos == null)
        {
            return false;
        }
        pos = MissionReceivePos.position;
        return true;
    }

    public Transform GetMissionReceivePos()
    {
        return MissionReceivePos;
    }

    public void SetEnterCamEnable(bool enable)
    {
        // SetActiveRecursively sets the active state of the rig object and all of its children.
        CamEnterParent.gameObject.SetActiveRecursively(enable);
    }

    public void SetDrawCamEnable(bool enable)
    {
        // CamDrawPos and CamDrawParent are toggled separately, because after SetDrawCamFollow the
        // parent may sit under another transform.
        CamDrawPos.gameObject.SetActiveRecursively(enable);
        CamDrawParent.gameObject.SetActiveRecursively(enable);
    }

    /// <summary>
    /// With a target, the rig first takes CamDrawPos's world pose and is then parented, so it
    /// starts at CamDrawPos and afterwards moves with the target. Setting Transform.parent keeps
    /// the world pose. With null, the rig goes back under CamDrawPos and its local pose is zeroed,
    /// so it snaps exactly onto CamDrawPos.
    /// </summary>
    public void SetDrawCamFollow(Transform parent)
    {
        if (parent != null)
        {
            CamDrawParent.position = CamDrawPos.position;
            CamDrawParent.rotation = CamDrawPos.rotation;
            CamDrawParent.parent = parent;
        }
        else
        {
            CamDrawParent.parent = CamDrawPos;
            CamDrawParent.localPosition = Vector3.zero;
            CamDrawParent.localRotation = Quaternion.identity;
        }
    }

    public void PlayEnterAni()
    {
        // Every play method rewinds to the start at normal speed. ClampForever holds the final
        // frame after the clip ends, so the camera stays at its end pose.
        AnimationState animationState = CamEnter.animation[Fly2DrawPos];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;

        CamEnter.animation.Play(Fly2DrawPos);
    }

    //镜头切换动画
    public void PlayDrawAni()
    {
        AnimationState animationState = CamDraw.animation[DrawChangeField];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;
        // Stop clears any clip already running on the same component, so only the requested clip
        // drives the camera.
        CamDraw.animation.Stop();
        CamDraw.animation.Play(DrawChangeField);
    }

    public void PlayPlayerDieAni()
    {
        AnimationState animationState = CamDraw.animation[Fly2ShowPlayerDie];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;
        CamDraw.animation.Stop();
        CamDraw.animation.Play(Fly2ShowPlayerDie);
    }

    public void PlayAIDieAni()
    {
        AnimationState animationState = CamDraw.animation[Fly2ShowAIDie];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;
        CamDraw.animation.Stop();
        CamDraw.animation.Play(Fly2ShowAIDie);
    }

    public void PlayAImoveRightAni()
    {
        AnimationState animationState = ObjectMove.animation[MoveRight];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;
        ObjectMove.animation.Stop();
        ObjectMove.animation.Play(MoveRight);
    }

    public void PlayAImoveLeftAni()
    {
        AnimationState animationState = ObjectMove.animation[MoveLeft];
        animationState.normalizedTime = 0f;
        animationState.speed = 1f;
        animationState.wrapMode = WrapMode.ClampForever;
        ObjectMove.animation.Stop();
        ObjectMove.animation.Play(MoveLeft);
    }

    //出枪动画中，获取根据旋转角度后的椭圆上点的坐标
    public Vector3 GetCircleMovePos(Vector3 currentPos,float angle)
    {
        // Projects a position onto a flat circle around DrawCenterPos and turns it by angle about
        // the Y axis. The radius is always the PlayerDrawPos distance, whichever position is
        // passed in. Example: center (0,0,0), PlayerDrawPos (5,0,0), currentPos (0,3,2).
        // Flattening gives (0,0,2), normalizing gives (0,0,1), and that direction is turned by
        // angle and scaled by 5.
        float radius = (PlayerDrawPos.position - DrawCenterPos.position).magnitude;
        Vector3 directionV3 = currentPos - DrawCenterPos.position;
        directionV3.y = 0;
        directionV3 = MathfVec.TurnVec3WithAngle(directionV3.normalized, angle, RotatePlane.Y);
        return directionV3 * radius + DrawCenterPos.position;
    }

    //出枪动画中，禁止任一玩家在不能到达的角度，AI到玩家一侧，玩家到AI一侧
    public bool CanMove(Vector3 pos,MoveType moveType)
    {
        // Compares the flattened direction to pos with the flattened direction to the mover's own
        // draw point, EnemyDrawPos for the AI and PlayerDrawPos for the player. The angle is
        // treated as signed: a left move is allowed while it stays under the limit, a right move
        // while it stays above the negative limit. Example: with a limit of 30, an AI at 25 may
        // keep moving left, and one at 31 may not. Unknown types always return true.
        Vector3 playerDrawPos2Center = Vector3.zero;
        Vector3 quickDrawPos2Center = Vector3.zero;
        float angle = 0;
        switch (moveType)
        {
            case MoveType.AIMoveLeft:
                playerDrawPos2Center = EnemyDrawPos.position - DrawCenterPos.position;
                playerDrawPos2Center.y = 0;
                quickDrawPos2Center = pos - DrawCenterPos.position;
                quickDrawPos2Center.y = 0;
                angle = MathfVec.GetAngleBetweenVec3(playerDrawPos2Center, quickDrawPos2Center);
                return angle < ParamData.QuickDrawAiMoveMaxAngle;
            case MoveType.AIMoveRight:
                playerDrawPos2Center = EnemyDrawPos.position - DrawCenterPos.position;
                playerDrawPos2Center.y = 0;
                quickDrawPos2Center = pos - DrawCenterPos.position;
                quickDrawPos2Center.y = 0;
                angle = MathfVec.GetAngleBetweenVec3(playerDrawPos2Center, quickDrawPos2Center);
                return angle > -ParamData.QuickDrawAiMoveMaxAngle;
            case MoveType.MyMoveLeft:
                playerDrawPos2Center = PlayerDrawPos.position - DrawCenterPos.position;
                playerDrawPos2Center.y = 0;
                quickDrawPos2Center = pos - DrawCenterPos.position;
                quickDrawPos2Center.y = 0;
                angle = MathfVec.GetAngleBetweenVec3(playerDrawPos2Center, quickDrawPos2Center);
                return angle < ParamData.QuickDrawMyMoveMaxAngle;
            case MoveType.MyMoveRight:
                playerDrawPos2Center = PlayerDrawPos.position - DrawCenterPos.position;
                playerDrawPos2Center.y = 0;
                quickDrawPos2Center = pos - DrawCenterPos.position;
                quickDrawPos2Center.y = 0;
                angle = MathfVec.GetAngleBetweenVec3(playerDrawPos2Center, quickDrawPos2Center);
                return angle > -ParamData.QuickDrawMyMoveMaxAngle;
            default:
                return true;
        }
    }

    public void UpdateCanShootAi(Vector3 aiPos, Vector3 myPos,bool canShowTutorial)
    {
        // v1 points from the player toward the center, and v2 points from the center toward the
        // AI. The angle is near 0 when the AI stands roughly across the center from the player.
        // Example: an angle of -10 lies inside [-20, 20], so canShootAI becomes true.
        Vector3 v1 = DrawCenterPos.position - myPos;
        v1.y = 0;
        Vector3 v2 = aiPos - DrawCenterPos.position;
        v2.y = 0;
        float angle = MathfVec.GetAngleBetweenVec3(v1, v2);
        canShootAI = angle >= canShootMinAngle && angle <= canShootMaxAngle;

        // Hints run only until the tutorial is marked as played, and only when the caller allows
        // it. A negative angle asks the player to move right and a positive one to move left.
        if (!GameDataSave.HasPlayedQuickDrawTutorial && canShowTutorial)
        {
            Player aiPlayer = GameCtrl.GetInstance().GetQdEnemyPlayer();
            if (aiPlayer.m_player.m_dPlayerBaseData.isMoving)
            {
                // While the AI moves, the dead zone is ±4. Inside it, the hint follows the AI's
                // current direction: isMoveLeft gives MoveLeft. Example: an angle of 5 gives
                // MoveLeft.
                if (angle < -4)
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
                }
                else if (angle > 4)
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
                }
                else if (aiPlayer.m_player.m_dPlayerBaseData.isMoveLeft)
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
                }
                else
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
                }
            }
            else
            {
                // While the AI is still, the dead zone widens to ±7, and no hint call is made
                // inside it. Example: an angle of -8 gives MoveRight, and an angle of 6 gives no
                // hint.
                if (angle < -7)
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
                }
                else if (angle > 7)
                {
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
                }
            }
        }
    }
}
