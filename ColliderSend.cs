using UnityEngine;

public class ColliderSend : MonoBehaviour
{
    private ColliderParam param;

    public Transform followPoint;//the position of UI_FollowCollider
    public ColliderType collideType;//the type of collider

    FlexibleTimeRegulator mTimeRegulator = new FlexibleTimeRegulator();//the regulator controls how often the enter message is resent

    void Start()
    {
        // Init may have run before Start, so a param is built from the inspector fields only when
        // none was given.
        if (param == null)
        {
            param = new ColliderParam();
            param.collideType = collideType;
            param.followPoint = followPoint;
        }
        mTimeRegulator.ResetPeriodTime(1);//set time
    }

    /// <summary>
    /// 初始化碰撞体信息（父类）
    /// </summary>
    /// <param name="_param">碰撞体信息参数（包括子类）</param>
    public void Init(ColliderParam _param)
    {
        // This sender's own followPoint replaces whatever followPoint _param carried.
        param = _param;
        if(param != null)
        {
            // 修改碰撞盒的类型
            collideType = _param.collideType;
            // 修改碰撞盒追踪的目标
            param.followPoint = followPoint;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        ColliderReceive receiver = collider.gameObject.GetComponent<ColliderReceive>();
        if (receiver != null)
        {
            receiver.EnterCollider(param);
        }
        // Restarts the 1 s period even when no receiver is found. One timer serves every collider
        // inside this trigger.
        mTimeRegulator.ResetPeriodTime(1);//restart the period every time the player enters
    }

    void OnTriggerStay(Collider collider)
    {
        // Check if the period has ended
        if (mTimeRegulator.IsTimeEnd())
        {
            //Rebroadcast the message
            ColliderReceive receiver = collider.gameObject.GetComponent<ColliderReceive>();
            if (receiver != null)
            {
                receiver.EnterCollider(param);
                // Re-armed only after a resend to a receiver.
                mTimeRegulator.ReEnableRegulator();
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        //when the player leaves, notify the receiver and stop the regulator
        ColliderReceive receiver = collider.gameObject.GetComponent<ColliderReceive>();
        if (receiver != null)
        {
            receiver.ExitCollider(param);
        }
        mTimeRegulator.DisableRegulator();
    }
}
