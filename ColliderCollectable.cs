/*
 * A breakable collectable. BeShot disables its collider and plays the break effect. It then marks
 * the item as taken, gives one whisky, and notifies the mission entity if GameCtrl has one. The
 * coroutine hides the renderer after 0.1 s and destroys the object after the given delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ColliderCollectable : MonoBehaviour
{
    public BoxCollider boxCollider;

    public ParticleSystem brokenParticle;//particle after the item is broken
    public ParticleSystem normalParticle;//particle while the item is intact

    public int ID;
    void Awake()
    {
        brokenParticle.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Disabling the collider first makes later BeShot calls return early, so the item is counted
    /// only once. The object is destroyed 0.1 s plus time later.
    /// </summary>
    public void ToDestroy(float time)
    {
        if (boxCollider == null)
            boxCollider = gameObject.GetComponent<BoxCollider>();
        boxCollider.enabled = false;
        StartCoroutine(WaitingToDestroy(time));
    }

    //被子弹打碎：收集品记为已取走，得到威士忌，通知任务（找物品任务的目标瓶子）
    public void BeShot()
    {
        if (boxCollider != null && !boxCollider.enabled)
            return;
        ToDestroy(2f);
        CollectableLoader.GetCollectableRealtimeData(ID).destroy = true;
        MissionCtrl.AddPlayerGoods(DropGoodsType.WHISKY, 1);
        if (GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_MissionEntity != null)
            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_HitCollectableBottle, ID);
    }

    IEnumerator WaitingToDestroy(float time)
    {
        normalParticle.gameObject.SetActiveRecursively(false);
        brokenParticle.gameObject.SetActiveRecursively(true);
        brokenParticle.Play();
        yield return new WaitForSeconds(0.1f);
        gameObject.renderer.enabled = false;
        brokenParticle.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
