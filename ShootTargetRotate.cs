/*
 * Animates a pop-up shooting target: an upper transform swings between a lowered and an upright
 * rotation, and the root can slide at a constant velocity while raised. Callers place it with Init
 * and then drive it with RotateToUp or RotateToDown; Update advances whichever phase currentState
 * holds, and the rise uses a one-second regulator period before it may stop or start moving.
 */
using UnityEngine;

public enum ShootTargetRotateState
{
  IsUping,
  IsDowing,
  DoNothing,
    isMoving
}

public class ShootTargetRotate : MonoBehaviour
{
    public Transform rootTrans = null;
    public Transform upperTrans = null;

    public ShootTarget shootTarget = null;

    private ShootTargetRotateState currentState;
  private Quaternion DownAngle = Quaternion.Euler(new Vector3(-100f, 0f, 0f));
  private Quaternion UpAngle = Quaternion.Euler(Vector3.zero);
  private float DownSpeed = 3f;
  private float UpSpeed = 5f;
  public bool shouldMove = false;
  private Vector3 dest = Vector3.zero;
  private Vector3 velocity = Vector3.zero;

  private float upStartTime;
  private FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();

  public void Init( Vector3 pos, Quaternion rot)
  {
    this.rootTrans.position = pos;
    this.rootTrans.rotation = rot;

    this.SetDown();
    this.currentState = ShootTargetRotateState.DoNothing;
  }

  public void SetDown()
  {
    this.transform.localRotation = this.DownAngle;
  }


  public void SetUp()
  {
    this.transform.localRotation = this.UpAngle;
  }


  public void RotateToUp()
  {
    this.currentState = ShootTargetRotateState.IsUping;
    this.upStartTime = GameCtrlData.LogicTime;

    this.m_tTimeRegulator.ResetPeriodTime( 1f );
  }


  public void RotateToDown()
  {
    this.currentState = ShootTargetRotateState.IsDowing;
  }

  public void SetMovingRange(Vector3 Des,float moveTime)
  {
      this.dest = Des;
      // Velocity is displacement over time: a destination 4 units away with moveTime 2 gives 2
      // units per second, so moveTime must be non-zero.
      this.velocity = (Des - this.rootTrans.position) / moveTime;
  }

  private bool IsArriveMove()
  {
       bool b = (this.dest - this.rootTrans.position).sqrMagnitude < 0.1f;
       return b;
  }


  private void Update()
  {
    switch ( this.currentState )
    {
      case ShootTargetRotateState.DoNothing:
        break;
      case ShootTargetRotateState.IsUping:
        // Slerp with UpSpeed*deltaTime closes a fixed share of the remaining angle each frame
        // (about 8% at 60 fps), so the swing eases out. After the period ends the target starts
        // sliding if shouldMove is set, or rests once within 1 degree of upright.
        this.upperTrans.transform.localRotation = Quaternion.Slerp( this.upperTrans.transform.localRotation, this.UpAngle, this.UpSpeed * Time.deltaTime );
        if ( this.m_tTimeRegulator.IsTimeEnd() )
        {
            if ( shouldMove )
            {
                this.currentState = ShootTargetRotateState.isMoving;
            }
            else if ( Mathf.Abs( Quaternion.Angle( this.upperTrans.transform.localRotation, this.UpAngle ) ) < 1f )
            {
                this.currentState = ShootTargetRotateState.DoNothing;
            }
        }
        break;
      case ShootTargetRotateState.IsDowing:
        this.upperTrans.transform.localRotation = Quaternion.Slerp( this.upperTrans.transform.localRotation, this.DownAngle, this.DownSpeed * Time.deltaTime );

        // Once within 1 degree of lowered, the root is moved to the shootTarget's position and the
        // target rests.
        if ( Mathf.Abs( Quaternion.Angle( this.upperTrans.transform.localRotation, this.DownAngle ) ) < 1f )
        {
            this.rootTrans.transform.position = this.shootTarget.transform.position;
          this.currentState = ShootTargetRotateState.DoNothing;
        }
        break;
        case ShootTargetRotateState.isMoving:
        this.upperTrans.transform.localRotation = Quaternion.Slerp( this.upperTrans.transform.localRotation, this.UpAngle, this.UpSpeed * Time.deltaTime );

        this.rootTrans.transform.position += this.velocity * Time.deltaTime;

        // Arrival means within about 0.32 units (squared distance under 0.1); velocity is then
        // zeroed so the root stops while the state stays isMoving.
        if ( this.IsArriveMove() )
        {
            this.velocity = Vector3.zero;
        }
        break;

        
    }

  }


  public float GetUpTime()
  {
        // Seconds of logic time since the last RotateToUp.
        return GameCtrlData.LogicTime - this.upStartTime;
  }
}
