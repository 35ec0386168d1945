using System;

/// <summary>
/// 基础游戏对象.
/// </summary>
public class BaseEntity
{
    private int m_ID;

    //this is a method for easy creating entity
    public BaseEntity()
    {
        ///auto assign a new id
        this.SetID(BaseEntity.GetNextValidID());
    }

    public BaseEntity(int id)
    {
        //the id is given by other
        this.SetID(id);
    }

    static int m_iNextValidID = 0;

    /// <summary>
    /// 设置实体ID.
    /// </summary>
    /// <param name="val">val.</param>
    void SetID(int val)
    {
        // Only an id at or above the next free one is taken, and the counter moves past it. For
        // example, SetID(7) makes the next automatic id 8. Registration happens either way.
        if (val >= m_iNextValidID)
        {
            m_ID = val;
            m_iNextValidID = val + 1;
        }

        //Regester this entity
        EntityManager.GetInstance().RegisterEntity(this);
    }

    /// <summary>
    /// 接收为实体的通知，进行后续处理.
    /// </summary>
    /// <returns><c>true</c>, if message was handled, <c>false</c> otherwise.</returns>
    /// <param name="telegram">传递的通知.</param>
    public virtual bool HandleMessage(Telegram telegram)
    {
        return false;
    }

    /// <summary>
    /// 获取下一个有效的ID.
    /// </summary>
    /// <returns>The next valid I.</returns>
    public static int GetNextValidID()
    {
        return m_iNextValidID;
    }

    /// <summary>
    /// 重置IDd.
    /// </summary>
    public static void ResstNextValidID()
    {
        // New entities then reuse ids from 0, while existing entities keep theirs.
        m_iNextValidID = 0;
    }

    /// <summary>
    /// 获取实体ID.
    /// </summary>
    /// <returns>The identifier.</returns>
    public int ID()
    {
        return m_ID;
    }

    /// <summary>
    /// The base entity has no parent. Overrides may return one.
    /// </summary>
    public virtual System.Object GetParent()
    {
        return null;
    }
};
