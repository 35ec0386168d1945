/*
 * Computes the controlled player's velocity for one update tick. Idle lets speed decay along the
 * current direction. Rocker reads joystick state from InputPool and picks a walk, run or sprint
 * speed cap and an acceleration. It ramps speed toward that cap and aims along the camera's
 * flattened forward rotated by the finger angle. It blends that aim into the current direction so
 * turns are gradual, sets the camera field of view, and decelerates when the stick is released.
 */
using UnityEngine;
/**
 * 我的操控行为类
 * */
public class MySteeringBehaviors : SteeringBehaviorsBase
{
    /// <summary>
    /// Refreshed from GameCtrl.GetInstance at the start of every Rocker call.
    /// </summary>
    GameCtrl gameCtrl = null;
    public MySteeringBehaviors(Player player)
        : base(player)
    {

    }

    /**
     * 主角闲置
     * 逐渐减速直到停止
     */
    public override Vector3 Idle()
    {
        Vector3 Reslut = Vector3.zero;
        // Speed above epsilon drops by one tick of normal acceleration, floored at zero; e.g.
        // speed 3, acc 10, tick 0.1 gives 2 along the same direction.
        if (m_dSteerData.m_dCurSpeed > float.Epsilon)
        {
            Reslut = m_dSteerData.m_vCurVelocity.normalized * ( Mathf.Max(0, m_dSteerData.m_dCurSpeed - m_dSteerData.m_dNormalAcc * GameCtrlData.updateTime) );
        }
        return Reslut;
    }

    /**
     * 主角摇杆方向控制
     */
    public override Vector3 Rocker()
    {
        gameCtrl = GameCtrl.GetInstance();
        // Default result: the velocity is kept unchanged when the stick is centred, or when speed
        // is already zero off the stick.
        Vector3 Result = m_dSteerData.m_vCurVelocity;
        if (InputPool.IsTouchingRock) //若在摇杆区域
        {
            // Squared distance from the stick centre, so it is compared against squared
            // thresholds.
            float distance2 = InputPool.RockTouchingPos.sqrMagnitude;
            if (distance2 < 0.01f)  // 摇杆回归中点
            {
                gameCtrl.cameraCtrl.SetCameraFieldOfView(CameraFieldViewState.Normal);
            }
            else //摇杆离中点很远
            {
                SetCurAcc(m_dSteerData.m_dNormalAcc);
                // 加速
                if (InputPool.buttonHorseSprint && ctrPlayer.m_dMyCtrlPlayerData.m_tHorseTimeCtrl.CanMaxRunning())
                {
                    SetMaxSpeed(m_dSteerData.m_dMaxSprintSpeed);
                    gameCtrl.cameraCtrl.SetCameraFieldOfView(CameraFieldViewState.Sprint);
                    SetCurAcc(m_dSteerData.m_dSpritAcc);
                }
                else
                {
                    gameCtrl.cameraCtrl.SetCameraFieldOfView(CameraFieldViewState.Normal);
                    // 根据摇杆的偏离程度选择走或跑
                    if (distance2 < ParamData.RockerForWalkSqr)
                        SetMaxSpeed(m_dSteerData.m_dMaxWalkSpeed);
                    else if (distance2 > ParamData.RockerForRunSqr || m_dSteerData.m_dMaxSpeed > m_dSteerData.m_dMaxRunSpeed)
                        SetMaxSpeed(m_dSteerData.m_dMaxRunSpeed);
                }

                float desireSpeed = m_dSteerData.m_dMaxSpeed;
                // Speed rises by curAcc per tick up to the cap, or falls by m_dDec per tick down
                // to it; e.g. speed 4, cap 6, acc 5, tick 0.1 gives 4.5.
                if (m_dSteerData.m_dCurSpeed < m_dSteerData.m_dMaxSpeed)
                {
                    desireSpeed = Mathf.Min(m_dSteerData.m_dMaxSpeed, m_dSteerData.m_dCurSpeed + m_dSteerData.m_dCurAcc * GameCtrlData.updateTime);
                }
                else
                {
                    desireSpeed = Mathf.Max(m_dSteerData.m_dMaxSpeed, m_dSteerData.m_dCurSpeed - m_dSteerData.m_dDec * GameCtrlData.updateTime);
                }
                
                Vector3 cameraDir = gameCtrl.cameraCtrl.transform.forward;
                cameraDir.y = 0;

                Vector3 desireVelocity = Vector3.zero;
                
                // When on horseback and shooting with a gun, the direction locks to the camera
                // forward and the stick angle is ignored.
                if (gameCtrl.GetIsOnHorse() && InputPool.buttonShootPressing && MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun)
                {
                    desireVelocity = cameraDir;
                    desireVelocity = desireVelocity.normalized;
                }
                else
                {
                    float angle = MathfVec.GetFingerAngle(InputPool.RockTouchingPos);
                    desireVelocity = MathfVec.TurnVec3WithAngle(cameraDir, angle, RotatePlane.Y);
                    desireVelocity.y = 0;
                    desireVelocity = desireVelocity.normalized;
                }

                if (gameCtrl.GetIsOnHorse())
                {
                    // The horse turn weight grows linearly to 0.06 at speed 5 (speed 2.5 gives
                    // 0.03); from 5 up, the clamp keeps it at 0.06 or more.
                    float percent = 0;
                    if (desireSpeed >= 5)
                    {
                        percent = Mathf.Clamp(Mathf.Sin(desireSpeed / 10f * 3.14f) * 0.06f, 0.06f, 1f);
                    }
                    else
                    {
                        percent = desireSpeed / 5f * 0.06f;
                    }
                    // The current direction is nudged toward the desired one by the weight,
                    // renormalised and scaled to desireSpeed, so a small weight means wide turns.
                    Result = desireSpeed * (desireVelocity.normalized * percent + m_dSteerData.m_vCurVelocity.normalized).normalized;
                }
                else
                {
                    // On foot the weight is 1 - speed/8, clamped to 0.05..1: speed 4 gives 0.5 and
                    // speed 8 or above gives 0.05, so turning gets slower as speed rises.
                    Result = desireSpeed * (desireVelocity.normalized * Mathf.Clamp(1 - desireSpeed / 8f, 0.05f, 1f) + m_dSteerData.m_vCurVelocity.normalized).normalized;
                }
            }
        }
        else // 若不在摇杆区域
        {           
            gameCtrl.cameraCtrl.SetCameraFieldOfView(CameraFieldViewState.Normal);
            if (m_dSteerData.m_dCurSpeed > 0)
            {
                // With no touch, speed falls by m_dDec per tick, floored at zero.
                float desireSpeed = Mathf.Max(0, m_dSteerData.m_dCurSpeed - m_dSteerData.m_dDec * GameCtrlData.updateTime);
                Vector3 desireVelocity = m_dSteerData.m_vCurVelocity.normalized;
                if (gameCtrl.GetIsOnHorse())
                {
                    Vector3 cameraDir = gameCtrl.cameraCtrl.transform.forward;
                    cameraDir.y = 0;
                    Vector3 playerDir = gameCtrl.m_pCtrlPlayer.GetHeading();
                    playerDir.y = 0;
                    // On horseback the heading bends toward the camera forward by speed*tick/2,
                    // e.g. speed 10, tick 0.1 adds half a camera vector.
                    desireVelocity = playerDir + (cameraDir * desireSpeed * GameCtrlData.updateTime / 2);
                    desireVelocity = desireVelocity.normalized;
                }
                Result = desireSpeed * desireVelocity;
            }
        }
        return Result;
    }
}
