/*
 * Pools shell casings separately per shell type. GenerateBulletShell reuses a parked shell of the
 * needed type, or instantiates the matching prefab, and launches it. A shell calls Recycle when
 * its time is up, which moves it from usingList to UnusedList. DestroyAllBulletShell parks every
 * shell still in flight.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BulletShellType { BulletPistol = 0, BullestShotgun = 1 }

public class BulletShellFactory : MonoInstance<BulletShellFactory>
{
    public BulletShellCtrl BulletShellPistolPrefab;
    public BulletShellCtrl BulletShellShotgunPrefab;

    List<BulletShellCtrl> usingList = new List<BulletShellCtrl>();
    List<BulletShellCtrl> UnusedList = new List<BulletShellCtrl>();
    public static BulletShellFactory GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Shotgun bullets produce shotgun shells; Pistol and every other BulletType produce pistol
    /// shells.
    /// </summary>
    public void GenerateBulletShell(BulletType bulletType, Vector3 startPos, Vector3 heading)
    {
        gameObject.active = true;
        BulletShellType type = BulletShellType.BulletPistol;
        switch (bulletType)
        {
            case (BulletType.Shotgun):
                {
                    type = BulletShellType.BullestShotgun;
                    break;
                }
            case (BulletType.Pistol):
            default:
                {
                    type = BulletShellType.BulletPistol;
                    break;
                }
        }

        BulletShellCtrl bullet = null;
        // This takes the first parked shell of the same type and leaves parked shells of the other
        // type in the list.
        for (int i = 0; i < UnusedList.Count; i++)
        {
            if (UnusedList[i].bulletShellType == type)
            {
                bullet = UnusedList[i];
                UnusedList.RemoveAt(i);
                break;
            }
        }

        if (bullet == null)
        {
            switch (type)
            {
                case BulletShellType.BulletPistol:
                    bullet = Instantiate(BulletShellPistolPrefab) as BulletShellCtrl;
                    break;
                case BulletShellType.BullestShotgun:
                    bullet = Instantiate(BulletShellShotgunPrefab) as BulletShellCtrl;
                    break;
            }
        }

        bullet.gameObject.SetActiveRecursively(true);
        // The parenting and the local transform reset happen first. SetRunningDir then overwrites
        // the world position with startPos.
        bullet.transform.parent = this.transform;
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localRotation = Quaternion.identity;
        bullet.transform.localScale = Vector3.one;
        bullet.SetRunningDir(this, startPos, GetBulletShellDir(heading));
        usingList.Add(bullet);
    }

    /// <summary>
    /// Rotates the heading 90 degrees in the ground plane. For example, (0,0,1) gives (1,0,0) and
    /// (1,0,0) gives (0,0,-1). A vertical or zero heading gives the zero vector.
    /// </summary>
    public Vector3 GetBulletShellDir(Vector3 heading)
    {
        return new Vector3(heading.z, 0.0f, -heading.x).normalized;
    }

    public void Recycle(BulletShellCtrl bulletShellCtrl)
    {
        bulletShellCtrl.gameObject.SetActiveRecursively(false);
        usingList.Remove(bulletShellCtrl);
        UnusedList.Add(bulletShellCtrl);
    }

    public void DestroyAllBulletShell()
    {
        // Shells are deactivated and kept for reuse, not destroyed.
        while (usingList.Count > 0)
        {
            usingList[0].gameObject.SetActiveRecursively(false);
            UnusedList.Add(usingList[0]);
            usingList.RemoveAt(0);
        }
    }
}
