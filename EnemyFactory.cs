/*
 * Keeps the registry of active PlayerBase objects and forwards MyUpdate to each one's m_dPlayer,
 * so something else must call MyUpdate every frame. DisableEnemy moves every entry whose
 * animalType is not AnimalType.Null into a holding list and deactivates it, and EnableEnemy
 * restores them. SetEnemyParent and DeleteEnemyShadow move enemy transforms between a shadow
 * parent and a no-shadow parent and switch the shared shadow component to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyFactory : MonoInstance<EnemyFactory>
{
    private PlayerBase playerBase;
    private List<PlayerBase> listBase = new List<PlayerBase>();
    private List<PlayerBase> tempListEnemy = new List<PlayerBase>();

    public Transform ShadowParent;
    public Transform NoShadowParent;
    public CharacterShadowTest shadow;

    /// <summary>
    /// Static access to the MonoInstance instance, which can also be replaced through the setter.
    /// </summary>
    public static EnemyFactory Instance
	{
        get { return instance; }
        set { instance = value; }
        }

    List<object> waittingToDelate = new List<object>();

    private bool isDisableEnemy = false;

    public void MyUpdate()
    {
        // Null entries are skipped; only registered entries are updated, so hidden enemies stop
        // updating.
        for (int i = 0; i < listBase.Count; i++)
        {
            playerBase = listBase[i];
            if (playerBase != null)
            {
                playerBase.m_dPlayer.MyUpdate();
            }
        }
    }

    public void RegisterPlayerBase(PlayerBase playerBase)
    {
        if (!listBase.Contains(playerBase))
        {
            listBase.Add(playerBase);
        }
    }

    public bool ContainPlayerBase(PlayerBase playerBase)
    {
        return listBase.Contains(playerBase);
    }

    /// <summary>
    /// Also drops the entry from the holding list, so EnableEnemy never reactivates a removed
    /// enemy.
    /// </summary>
    public void DeletePlayerBase(PlayerBase playerBase)
    {
        if (listBase.Contains(playerBase))
        {
            listBase.Remove(playerBase);
        }
        if (tempListEnemy.Contains(playerBase))
        {
            tempListEnemy.Remove(playerBase);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller that changes it changes the registry.
    /// </summary>
    public List<PlayerBase> GetActivePlayer()
    {
        return listBase;
    }

    public bool GetIsHidingPLayer()
    {
        return isDisableEnemy;
    }


    /// <summary>
    /// 屏蔽小牛岗，驴
    /// </summary>
    public void DisableEnemy()
    {
        // Collects the entries first and removes them in a second loop, because removing from
        // listBase while iterating it by index would skip entries.
        isDisableEnemy = true;
        for (int i = 0; i < listBase.Count; ++i)
        {
            if (listBase[i].m_dPlayerBaseData.m_dAIdata.animalType != AnimalType.Null)
            {
                tempListEnemy.Add(listBase[i]);
            }

        }
        for (int i = 0; i < tempListEnemy.Count; ++i)
        {
            tempListEnemy[i].m_dPlayer.SetActive(false);
            listBase.Remove(tempListEnemy[i]);
        }
    }

    /// <summary>
    /// Restored entries are appended to the end of listBase, so the update order can change.
    /// </summary>
    public void EnableEnemy()
    {
        isDisableEnemy = false;
        for (int i = 0; i < tempListEnemy.Count; ++i)
        {
            tempListEnemy[i].m_dPlayer.SetActive(true);
            listBase.Add(tempListEnemy[i]);
        }
        tempListEnemy.Clear();
    }

    public void SetEnemyParent(Transform child, bool needShadow)
    {
        if (needShadow && GameSystemSetting.ShouldShowRealtimeShadow())
        {
            child.parent = ShadowParent;
            // Switching the component off and on runs its OnDisable and OnEnable again after a new
            // child is added.
            shadow.enabled = false;
            shadow.enabled = true;
        }
        else
        {
            child.parent = NoShadowParent;
        }
    }

    public void DeleteEnemyShadow(Transform child)
    {
        child.parent = NoShadowParent;
        // The shadow component is turned off only once no enemy remains under ShadowParent.
        if (ShadowParent.GetChildCount() <= 0)
        {
            shadow.enabled = false;
        }
    }

    public void DeletePlayerBase()
	{

    }
}
