using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// The entity manager.
/// </summary>
public class EntityManager
{
    private static EntityManager instance;

    /// <summary>
    /// Keyed by entity ID; at most one entity per ID.
    /// </summary>
    private Dictionary<int, BaseEntity> m_EntityMap;

    private EntityManager()
    {
        m_EntityMap = new Dictionary<int, BaseEntity>();
    }

    public static EntityManager GetInstance()
    {
        if (instance == null)
        {
            instance = new EntityManager();
        }
        return instance;
    }

    /// <summary>
    /// Registers the entity.这样在调用的时候会有更具体的说明.
    /// </summary>
    /// <param name="NewEntity">New entity.</param>
    public void RegisterEntity(BaseEntity NewEntity)
    {
        // Dictionary.Add throws ArgumentException if the ID is already registered, so an old
        // entity must be removed before its ID is reused.
        m_EntityMap.Add(NewEntity.ID(), NewEntity);
    }

    public BaseEntity GetEntityFromID(int id)
    {
        // Unknown IDs give null; DispatchMsg relies on this to drop messages silently.
        if (this.m_EntityMap.ContainsKey(id))
        {
            return m_EntityMap[id];
        }

        return null;
    }

    /// <summary>
    /// Removes the entity.
    /// </summary>
    /// <param name="pEntity">P entity.</param>
    public void RemoveEntity(BaseEntity pEntity)
    {
        if (pEntity == null)
        {
            return;
        }
        // Removes only when this exact instance is registered. ContainsValue walks every entry, so
        // the cost grows with the entity count.
        if (m_EntityMap.ContainsValue(pEntity))
        {
            m_EntityMap.Remove(pEntity.ID());
        }
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void Reset()
    {
        m_EntityMap.Clear();
    }

    /// <summary>
    /// Gets all entity.
    /// </summary>
    /// <returns>The all entity.</returns>
    public Dictionary<int, BaseEntity>.ValueCollection GetAllEntity()
    {
        // This is a live view. It reflects later changes, and registering or removing while
        // iterating over it throws InvalidOperationException.
        return m_EntityMap.Values;
    }

    /// <summary>
    /// Clears all entity.
    /// </summary>
    public void ClearAllEntity()
    {
        m_EntityMap.Clear();
    }
}
