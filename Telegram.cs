using System;
using UnityEngine;

/// <summary>
/// 用来包含消息的类.
/// 这个类基本上可以说是一个struct.没有方法只有属性.
/// </summary>
public class Telegram
{
    /// <summary>
    /// Telegrams whose dispatch times differ by less than this, with the same sender, receiver and
    /// msg, count as one.
    /// </summary>
    public const float smallestDelay = 0.25f;

    //the entity that sender this telegram
    public int sender;

    //the entity that the telegram is sent to
    public int receiver;

    //the message itself.This is stored as an int so that definition in some
    //specific header is unnecessary.
    public FSMMessageType msg;

    //messages can be delay before they are dispatched.this time stamp records
    //the time that the message has to be dispatched
    //msdn doc: http://msdn.microsoft.com/zh-cn/library/system.single.aspx
    public float dispatchTime;

    //any additional information that may accompany the message
    public System.Object extraInfo;

    /// <summary>
    /// don't want to try any method name.so we write a construct as a init.
    /// </summary>
    public Telegram()
    {
        //ID cannot be negative
        this.sender = -1;
        // -1 marks no sender or receiver, and a dispatchTime not yet set.
        this.receiver = -1;
        this.msg = FSMMessageType.NULL;
        this.dispatchTime = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Telegram"/> class.
    /// </summary>
    /// <param name="time">time</param>
    /// <param name="sender">sender</param>
    /// <param name="receiver">receiver</param>
    /// <param name="msg">msg</param>
    public Telegram(float time, int sender, int receiver, FSMMessageType msg)
    {
        this.sender = sender;
        this.receiver = receiver;
        this.msg = msg;
        this.dispatchTime = time;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Telegram"/> class.
    /// </summary>
    /// <param name="time">time</param>
    /// <param name="sender">sender</param>
    /// <param name="receiver">receiver</param>
    /// <param name="msg">msg</param>
    /// <param name="AdditionalInfo">extra information</param>
    public Telegram(float time, int sender, int receiver, FSMMessageType msg, System.Object extraInfo)
    {
        this.sender = sender;
        this.receiver = receiver;
        this.msg = msg;
        this.dispatchTime = time;
        this.extraInfo = extraInfo;
    }

    //★★★★هで: sender,receiver,msg必须相同,dispatchTime之间的差值要小于smallestDelay
    /// <summary>
    /// Equals the specified t.
    /// </summary>
    /// <param name="t">T.</param>
    public override bool Equals(object t)
    {
        if (ReferenceEquals(t, null)) return false;
        // t must be a Telegram; any other type throws on this cast.
        Telegram tgm = (Telegram)t;
        // This is a tolerant match: 1.0 and 1.2 are equal, but 1.0 and 1.3 are not. It is not
        // transitive, so 1.0 and 1.4 differ even though both equal 1.2.
        return Mathf.Abs(this.dispatchTime - tgm.dispatchTime) < smallestDelay
            && this.sender == tgm.sender
            && this.receiver == tgm.receiver
            && this.msg == tgm.msg;
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="t1">T1.</param>
    /// <param name="t2">T2.</param>
    public static bool operator ==(Telegram t1, Telegram t2)
    {
        // Two nulls are equal, and one null never equals an object.
        if (ReferenceEquals(t1, null) || ReferenceEquals(t2, null)) return ReferenceEquals(t1, t2);
        return Mathf.Abs(t1.dispatchTime - t2.dispatchTime) < smallestDelay
            && t1.sender == t2.sender
            && t1.receiver == t2.receiver
            && t1.msg == t2.msg;
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="t1">T1.</param>
    /// <param name="t2">T2.</param>
    public static bool operator !=(Telegram t1, Telegram t2)
    {
        return !(t1 == t2);
    }

    //★★★★هで: 如果两个Telegram是相同的则认为起等值.其次才比较dispatchTime

    /// <summary>
    /// Implements the operator <.
    /// </summary>
    /// <param name="t1">T1.</param>
    /// <param name="t2">T2.</param>
    public static bool operator <(Telegram t1, Telegram t2)
    {
        // Telegrams that match within the tolerance are neither less nor greater than each other.
        if (t1 == t2)
        {
            return false;
        }
        else
        {
            return t1.dispatchTime < t2.dispatchTime;
        }
    }

    /// <summary>
    /// Implements the operator >.
    /// </summary>
    /// <param name="t1">T1.</param>
    /// <param name="t2">T2.</param>
    public static bool operator >(Telegram t1, Telegram t2)
    {
        // Mirrors operator <.
        if (t1 == t2)
        {
            return false;
        }
        else
        {
            return t1.dispatchTime > t2.dispatchTime;
        }
    }
}
