/*
 * Holds one character's movement state: velocity, speed limits, run type and target yaw.
 * SetDestRotation takes either a raw yaw or a world heading and stores the result in destAngle.
 */
using UnityEngine;

/**
 * 移动的参数
 * */
public class MoveParam
{
   /// <summary>
   /// 当前速度
   /// </summary>
   public Vector3 currentVelocity = Vector3.zero;

   public MoveParam()
   {
       m_dMaxSpeed = new MaxSpeedSprint();
   }
   public MaxSpeedSprint m_dMaxSpeed;
   public RunType currentRunType;

   /// <summary>
   /// 自己最后的夹角
   /// </summary>
   public float lastAngle;
   public float destAngle;
   public Vector3 destPos;

   public void SetDestRotation(float angle)
   {
       destAngle = angle;  
   }
   public void SetDestRotation(Vector3 heading,Player player)
   {
       heading.y = 0;
       // The flattened heading's angle from the player's facing, added to the current yaw, gives
       // an absolute target yaw.
       destAngle = MathfVec.GetAngleBetweenVec3(player.Heading(), heading) + player.transform.eulerAngles.y;
   }
}
