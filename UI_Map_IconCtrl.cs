/*
 * Builds the full-screen map's icon layer from the minimap's current hints. Each Show hides and
 * pools every icon from the last pass, then places a player icon turned to the player's heading
 * plus one icon per minimap hint. Icons come from a pool keyed by hint type and are instantiated
 * from the matching prefab only when none is free. Icons in use get MyUpdate every frame, and
 * DestroyAllHints returns them to the pool. In the Mine scene no icons are generated.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Map_IconCtrl : MonoBehaviour
{
	// asset refer
	public GameObject PrefabParents;
    public GameObject MissionMainPosHintsPrefab;
    public GameObject MissionBranchPosHintsPrefab;
    public GameObject EnemyPosHintsPrefab;
    public GameObject ArrivePosHintsPrefab;
    public GameObject ShootPracticeHintsPrefab;
    public GameObject DartHintsPrefab;
    public GameObject QuickDrawHintsPrefab;
    public GameObject TwentyOneHintsPrefab;
    public GameObject RideHorseHintsPrefab;
    public GameObject DropItemHintsPrefab;
    public UI_Map_Icon PlayerIcon;
	
	// refer
	List<UI_Map_Icon> usedHints = new List<UI_Map_Icon>();
    /// <summary>
    /// Pool of hidden icons; GetHintsObject takes the first one whose hintsType matches before
    /// instantiating a new one.
    /// </summary>
    List<UI_Map_Icon> unusedHints = new List<UI_Map_Icon>();
	
	public void Show()
	{
        PrefabParents.SetActiveRecursively(false);
		
        // Every icon from the previous pass goes back to the pool and is deactivated before
        // usedHints is cleared. The rebuild below then starts from an empty used list and reuses
        // those objects instead of instantiating more.
        unusedHints.AddRange(usedHints);
        for (int i = 0; i < unusedHints.Count; i++)
        {
            unusedHints[i].SetActive(false);
        }
        PlayerIcon.Hide();

        usedHints.Clear();

        GenerateMiniMapHints();
	}
	
	void Update()
	{
        for (int i = 0; i < usedHints.Count;i++ )
        {
            // Null entries are skipped, not removed, so the list keeps its size.
            if (usedHints[i] != null)
            {
                usedHints[i].MyUpdate();
            }
        }
    }

    public void Hide()
    {
        // Hides icons but leaves them in usedHints, so Update still calls MyUpdate on them; only
        // DestroyAllHints or the next Show pools them.
        for (int i = 0; i < usedHints.Count; i++)
        {
            usedHints[i].Hide();
        }
    }

    public void GenerateMiniMapHints()
    {
        // When the player transform is null, the player icon is hidden and dropped from the used
        // list.
        Transform playerTran = UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.GetPlayerTrans();
        if (playerTran != null)
        {
            if (GameSceneCtrl.GetCurrentScene() != GameScenes.Mine)
            {
                PlayerIcon.Show(this, playerTran.position);

                // The minimap's correction quaternion is applied after the player's rotation. Only
                // the resulting yaw is kept, negated, as a Z rotation for the flat icon: a
                // corrected yaw of 90 degrees gives Euler(0, 0, -90).
                Quaternion destRotatiion = playerTran.rotation * UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.GetPlayerCorrectQuaternion();
                Quaternion rot = Quaternion.Euler(0, 0, -destRotatiion.eulerAngles.y);
                PlayerIcon.CorrectRotation(rot);

                // The Contains check keeps the player icon from being listed twice, which would
                // give it two MyUpdate calls per frame.
                if (!usedHints.Contains(PlayerIcon))
                {
                    usedHints.Add(PlayerIcon);
                }
            }
        }
        else
        {
            PlayerIcon.Hide();

            if (usedHints.Contains(PlayerIcon))
            {
                usedHints.Remove(PlayerIcon);
            }
        }

        if (GameSceneCtrl.GetCurrentScene() != GameScenes.Mine)
        {
            List<UI_MiniMap_Icon> hintsList = UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GetIconList();
            for (int i = 0; i < hintsList.Count; i++)
            {
                UI_Map_Icon hintIcon = GetHintsObject(hintsList[i].hintsType);

                usedHints.Add(hintIcon);
                // Each icon is reparented under this object with zero local position and unit
                // scale before Show gets the world position to place it at.
                hintIcon.transform.parent = transform;
                hintIcon.transform.localPosition = Vector3.zero;
                hintIcon.transform.localScale = Vector3.one;

                // 是否跟随
                if (hintsList[i].followTarget != null)
                {
                    hintIcon.Show(this, hintsList[i].followTarget.position);
                }
                else
                {
                    // Hints without a follow target use the fixed targetPosition stored on the
                    // minimap icon.
                    hintIcon.Show(this, hintsList[i].targetPosition);
                }
            }
        }
    }

    UI_Map_Icon GetHintsObject(MiniMapHintsType hintType)
    {
        // The first pooled icon of the requested type is removed from the pool and returned, so
        // one pooled object never serves two hints.
        for (int i = 0; i < unusedHints.Count;i++ )
        {
            if (unusedHints[i].hintsType == hintType)
            {
                UI_Map_Icon hintIcon = unusedHints[i];
                unusedHints.RemoveAt(i);
                
                return hintIcon;
            }
        }

        // With no free match, a new copy of the type's prefab is made at the prefab's own position
        // and rotation; a type without a case returns null.
        switch(hintType)
        {
            case MiniMapHintsType.EnemyPos:
                GameObject obj0 = Instantiate(EnemyPosHintsPrefab, EnemyPosHintsPrefab.transform.position, EnemyPosHintsPrefab.transform.rotation) as GameObject;
                return obj0.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.MissionMainPos:
                GameObject obj1 = Instantiate(MissionMainPosHintsPrefab, MissionMainPosHintsPrefab.transform.position, MissionMainPosHintsPrefab.transform.rotation) as GameObject;
                return obj1.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.MissionBranchPos:
                GameObject obj2 = Instantiate(MissionBranchPosHintsPrefab, MissionBranchPosHintsPrefab.transform.position, MissionBranchPosHintsPrefab.transform.rotation) as GameObject;
                return obj2.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.ArrivePos:
                GameObject obj3 = Instantiate(ArrivePosHintsPrefab, ArrivePosHintsPrefab.transform.position, ArrivePosHintsPrefab.transform.rotation) as GameObject;
                return obj3.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.Dart:
                GameObject obj4 = Instantiate(DartHintsPrefab, DartHintsPrefab.transform.position, DartHintsPrefab.transform.rotation) as GameObject;
                return obj4.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.QuickDraw:
                GameObject obj5 = Instantiate(QuickDrawHintsPrefab, QuickDrawHintsPrefab.transform.position, QuickDrawHintsPrefab.transform.rotation) as GameObject;
                return obj5.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.RideHorse:
                GameObject obj6 = Instantiate(RideHorseHintsPrefab, RideHorseHintsPrefab.transform.position, RideHorseHintsPrefab.transform.rotation) as GameObject;
                return obj6.GetComponent<UI_Map_Icon>() ;

            case MiniMapHintsType.ShootPractice:
                GameObject obj7 = Instantiate(ShootPracticeHintsPrefab, ShootPracticeHintsPrefab.transform.position, ShootPracticeHintsPrefab.transform.rotation) as GameObject;
                return obj7.GetComponent<UI_Map_Icon>();

            case MiniMapHintsType.TwentyOne:
                GameObject obj8 = Instantiate(TwentyOneHintsPrefab, TwentyOneHintsPrefab.transform.position, TwentyOneHintsPrefab.transform.rotation) as GameObject;
                return obj8.GetComponent<UI_Map_Icon>();

            case MiniMapHintsType.DropItem:
                GameObject obj9 = Instantiate(DropItemHintsPrefab, DropItemHintsPrefab.transform.position, DropItemHintsPrefab.transform.rotation) as GameObject;
                return obj9.GetComponent<UI_Map_Icon>();
        }

        return null;
    }

    public void DestroyAllHints()
    {
        // Nothing is destroyed. Each icon in use is hidden and moved to the pool, with the
        // Contains check keeping duplicates out of the pool, and then the used list is emptied.
        for (int i = 0; i < usedHints.Count; i++)
        {
            usedHints[i].Hide();

            if (unusedHints.Contains(usedHints[i]) == false)
            {
                unusedHints.Add(usedHints[i]) ;
            }
        }

        usedHints.Clear();
    }
}
