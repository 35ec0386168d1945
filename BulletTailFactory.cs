/*
 * Pools tracer trails for enemy shots at the player. GenerateEnemyBulletTail reuses the most
 * recently parked tail or instantiates the prefab, asks GetBulletTail for the end points, and
 * launches the tail. Tails call Recycle when they finish, and DestroyAllBulletTail parks every
 * tail still in flight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletTailFactory : MonoInstance<BulletTailFactory>
{

    public BulletTailCtrl BulletTailPrefab;

    List<BulletTailCtrl> usingList = new List<BulletTailCtrl>();
    List<BulletTailCtrl> UnusedList = new List<BulletTailCtrl>();
    public static BulletTailFactory GetInstance()
    {
        return instance;
    }

    public void GenerateEnemyBulletTail(Vector3 startPos, Player player, bool isHit)
    {
        gameObject.active = true;
        BulletTailCtrl bullet = null;
        if (UnusedList.Count > 0)
        {
            bullet = UnusedList[UnusedList.Count - 1];
            UnusedList.RemoveAt(UnusedList.Count - 1);
        }
        else
        {
            bullet = Instantiate(BulletTailPrefab) as BulletTailCtrl;
        }
        bullet.gameObject.SetActiveRecursively(true);
        bullet.transform.parent = this.transform;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;
        bullet.transform.localScale = Vector3.one;

        Vector3 start = startPos;
        Vector3 to = Vector3.zero;
        GetBulletTail(startPos, player, isHit, ref start, ref to);
        bullet.SetBulletTail(start, to,this,isHit);
        usingList.Add(bullet);
    }

    /// <summary>
    /// The distance check uses only horizontal positions. If the player is within 2 units (squared
    /// distance 4 or less), both points become zero. Zeroing startPos.y changes only this copy, so
    /// the caller's start keeps the shooter's height.
    /// </summary>
    public void GetBulletTail(Vector3 startPos, Player player, bool isHit, ref Vector3 start, ref Vector3 to)
    {
        Vector3 p = player.UpperArm.position;
        p.y = 0;
        startPos.y = 0;
        float sqrt = (p - startPos).sqrMagnitude;

        if (sqrt <= 4)
        {
            start = Vector3.zero;
            to = Vector3.zero;
            return;
        }
        Vector3 vec3 = player.Neck.position;
        float Rsqrt = UnityEngine.Random.Range(0.0f, 1.0f);
        // One roll picks the body point: below 0.2 gives Head, below 0.4 Neck, below 0.8 UpperArm,
        // below 0.9 LLeg, and anything else RLeg. That is 20, 20, 40, 10 and 10 percent.
        if (isHit)
        {
            if (Rsqrt < 0.2f)
                vec3 = player.Head.position;
            else if (Rsqrt < 0.4f)
                vec3 = player.Neck.position;
            else if (Rsqrt < 0.8f)
                vec3 = player.UpperArm.position;
            else if (Rsqrt < 0.9f)
                vec3 = player.LLeg.position;
            else
                vec3 = player.RLeg.position;

            to = vec3;
        }
        else
        {
            // A miss ends beside the player, with a height offset of -0.8 to 1.2 and a push of 0.5
            // to 1 unit perpendicular to the shooter-to-player line, on a random side. For
            // example, with the shooter at the origin and UpperArm at (0,1.2,10), the end x is
            // ±0.5 to ±1, y is 0.4 to 2.4 and z is 10.
            float ramY = UnityEngine.Random.Range(0.5f, 2.5f);
            ramY -= 1.3f;
            Vector3 vec1 = player.UpperArm.position - startPos;
            vec1.y = 0;
            Vector3 vec = -vec1;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
                vec = new Vector3(-vec1.z, 0, vec1.x);
            else
                vec = new Vector3(vec1.z, 0, -vec1.x);
            float random = UnityEngine.Random.Range(0.5f, 1.0f);
            vec3 = random * vec.normalized + (player.UpperArm.position);
            vec3.y += ramY;
            to = vec3;
        }
    }

    public void Recycle(BulletTailCtrl bulletTailCtrl)
    {
        bulletTailCtrl.gameObject.SetActiveRecursively(false);
        usingList.Remove(bulletTailCtrl);
        UnusedList.Add(bulletTailCtrl);
    }

    public void DestroyAllBulletTail()
    {
        while (usingList.Count > 0)
        {
            usingList[0].gameObject.SetActiveRecursively(false);
            UnusedList.Add(usingList[0]);
            usingList.RemoveAt(0);
        }
    }
}
