using System;
using UnityEngine;

/// <summary>
/// Message dispatcher.
/// </summary>
public class MessageDispatcher
{
    /// <summary>
    /// The SE nd_ ms g_ IMMEDIATEL.
    /// </summary>
    public const float SEND_MSG_IMMEDIATELY = 0.0f;

    /// <summary>
    /// The NO_ ADDITIONA l_ INFO.
    /// </summary>
    public const int NO_ADDITIONAL_INFO = 0;

    /// <summary>
    /// The SENDE r_ I d_ IRRELEVANT.
    /// </summary>
    public const int SENDER_ID_IRRELEVANT = -1;

    /// <summary>
    /// The instance.
    /// </summary>
    private static MessageDispatcher instance;

    /// <summary>
    /// This class should not be Instance, so we close this construct.
    /// </summary>
    private MessageDispatcher()
    {

    }

    /// <summary>
    /// Gets the messagedispatcher.
    /// </summary>
    /// <value>The instance.</value>
    public static MessageDispatcher Instance
    {
        get
        {
            // Created on first access; every caller shares the one dispatcher.
            if (instance == null)
            {
                instance = new MessageDispatcher();
            }
            return instance;
        }
    }

    //★★★★هで: 真正在传递消息，上文的调用方法到了这里才是真正的关键

    /// <summary>
    /// Discharge the specified pReceiver and telegram.
    /// </summary>
    /// <param name="pReceiver">P receiver.</param>
    /// <param name="telegram">Telegram.</param>
    private void Discharge(BaseEntity pReceiver, Telegram telegram)
    {

        if (pReceiver != null)
        {
            // Delivery is synchronous: the receiver's handler runs, and may change its state,
            // before DispatchMsg returns to the sender.
            pReceiver.HandleMessage(telegram);
        }
    }

    /// <summary>
    /// Dispatchs the message.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="receiver">Receiver.</param>
    /// <param name="msg">Message.</param>
    public void DispatchMsg(int sender, int receiver, FSMMessageType msg)
    {
        //末尾出现Msg因为此方法名已被使用
        BaseEntity sendTarget = EntityManager.GetInstance().GetEntityFromID(receiver);
        // Messages to IDs that are not registered are dropped without notice.
        if (sendTarget == null)
        {
            return;
        }

        // The delay is 0, so the message is delivered at once instead of being queued.
        Telegram telegram = new Telegram(0f, sender, receiver, msg);

        //这种命名方式是反省层和实际业务逻辑方面的界限极为清晰
        Discharge(sendTarget, telegram);
    }

    /// <summary>
    /// Same as above, but the payload travels in extraInfo. The receiver casts it to the type that
    /// message expects, for example Player or Vector3.
    /// </summary>
    public void DispatchMsg(int sender, int receiver, FSMMessageType msg, System.Object AdditionalInfo)
    {
        BaseEntity sendTarget = EntityManager.GetInstance().GetEntityFromID(receiver);
        if (sendTarget == null)
        {
            return;
        }

        // The payload reference is passed as is; the sender and receiver must agree on its type
        // for each message.
        Telegram telegram = new Telegram(0f, sender, receiver, msg, AdditionalInfo);
        Discharge(sendTarget, telegram);
    }

    /// <summary>
    /// this is to make front layer clear.
    /// </summary>
    /// <param name="messageTarget">message target</param>
    /// <param name="sender">sender</param>
    /// <param name="receiver">receiver</param>
    /// <param name="msg">message</param>
    /// <param name="AdditionalInfo">extra information</param>
    public void DispatchMsg(MessageSendTarget messageTarget, int sender, FSMMessageType msg, System.Object AdditionalInfo)
    {
        switch (messageTarget)
        {
        }
    }

    /// <summary>
    /// Dispatchs the delayed messages.
    /// </summary>
    public void DispatchDelayedMessages()
    {

    }
}
