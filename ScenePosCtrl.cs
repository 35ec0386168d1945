/*
 * Turns named spots used by mission logic and scene changes into scene Transforms. GetScenePos
 * maps each ScenePosType to one of three lookups: an entrance or exit from SceneInOutPosCtrl, a
 * mission point from MissionPosCtrl keyed by the same ScenePosType, or the receive point of an
 * activity controller such as horse riding, shooting practice, quick draw, twenty-one or darts.
 * GetSceneJumpPos uses the scene being left to pick a helper. That helper turns the destination
 * scene into the exit ScenePosType to walk to, and the result goes back through GetScenePos. The
 * class holds no fields of its own, so every lookup is made fresh on each call.
 */
using UnityEngine;

public class ScenePosCtrl : MonoInstance<ScenePosCtrl>
{
	public static ScenePosCtrl GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// 得到任务逻辑中使用的人物坐标
	/// </summary>
	/// <param name="scenePosType"></param>
	/// <returns></returns>
	public Transform GetScenePos(ScenePosType scenePosType)
	{
		// Starts as null and is only set by a matching case, so ScenePosType.Null or any value
		// without a case below gives null; callers should check the result before using it.
		Transform endPos = null;
		switch(scenePosType)
		{
			// Exit cases ask SceneInOutPosCtrl by SceneInOutType and take the Transform of the
			// object it returns, whereas the mission cases below receive a Transform directly.
			case ScenePosType.NV_Burn:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.PlayerBurn).transform;
				break;
			// For example NV_ToBar reaches SceneInOutPosCtrl as SceneInOutType.ToBar, while
			// NV_PoliceStation reaches MissionPosCtrl as NV_PoliceStation unchanged.
			case ScenePosType.NV_ToBar:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToBar).transform;
				break;
			case ScenePosType.NV_ToCanyon:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform;
				break;
			case ScenePosType.NV_PoliceStation:
				// Mission points are looked up with the very ScenePosType that was passed in, so a
				// new mission spot needs both a case here and an entry that MissionPosCtrl can
				// resolve for that value.
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_PoliceStation);
				break;
			case ScenePosType.NV_PoliceWarrant:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_PoliceWarrant);
				break;
			case ScenePosType.NV_DilapidatedHouse:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_DilapidatedHouse);
				break;
			case ScenePosType.NV_StableMission:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableMission);
				break;
			case ScenePosType.NV_StableGroom:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableGroom);
				break;
			case ScenePosType.NV_StableHorse:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableHorse);
				break;
			case ScenePosType.NV_StableGroomB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableGroomB);
				break;
			case ScenePosType.NV_StableHorseB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableHorseB);
				break;
			case ScenePosType.NV_RideHorse:
				// Activity spots do not come from MissionPosCtrl; each comes from the controller
				// that runs that activity, here the horse ride controller's receive point.
				endPos = HorseRidePosCtrl.GetInstance().GetMissionReceivePos();
				break;
			case ScenePosType.NV_ShootPractice:
				// Calls the parameterless overload, which returns the MissionReceivePos field as
				// it is, so an unassigned field gives null here.
				endPos = ShootPracticePosCtrl.GetInstance().GetSpMissionPos();
				break;
			case ScenePosType.NV_QuickDraw:
				endPos = QuickDrawPosCtrl.GetInstance().GetMissionReceivePos();
				break;
			case ScenePosType.NV_Blacksmith:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_Blacksmith);
				break;
			// GoodsDrop A, B and C are three separate mission points; nothing in this method
			// chooses among them.
			case ScenePosType.NV_GoodsDropA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropA);
				break;
			case ScenePosType.NV_GoodsDropB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropB);
				break;
			case ScenePosType.NV_GoodsDropC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropC);
				break;
			case ScenePosType.NV_TutorialMoveTarget1:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialMoveTarget1);
				break;
			case ScenePosType.NV_TutorialRunTarget2:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialRunTarget2);
				break;
			case ScenePosType.NV_TutorialEnemyBurnPos1:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialEnemyBurnPos1);
				break;
			case ScenePosType.NV_TutorialPlayerWalkFrom:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialPlayerWalkFrom);
				break;
			case ScenePosType.NV_TutorialPlayerWalkTo:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialPlayerWalkTo);
				break;
			case ScenePosType.NV_GameFinishWalkFrom:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GameFinishWalkFrom);
				break;
			case ScenePosType.NV_GameFinishWalkTo:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GameFinishWalkTo);
				break;
			case ScenePosType.Bar_TwentyOne:
				// The bar's card game and dart game likewise take their spot from their own
				// controllers rather than from MissionPosCtrl.
				endPos = TwentyOnePosCtrl.GetInstance().GetMissionReceivePos();
				break;
			case ScenePosType.Bar_Dart:
				endPos = DartPosCtrl.GetInstance().GetMissionReceivePos();
				break;
			case ScenePosType.Bar_ToNV:
				// Bar_ToNV and Canyon_ToNoviceVillage both ask for the ToNoviceVillage key, so
				// both resolve to whatever SceneInOutPosCtrl returns for that key at the time of
				// the call.
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToNoviceVillage).transform;
				break;
			case ScenePosType.Bar_BarOwner:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarOwner);
				break;
			case ScenePosType.Bar_BarDancer:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarDancer);
				break;
			case ScenePosType.Bar_BarDrink:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarDrink);
				break;
			case ScenePosType.Bar_BarCup:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarCup);
				break;
			case ScenePosType.Bar_BarWaiter:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarWaiter);
				break;
			case ScenePosType.Bar_PlayerWakeUp:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_PlayerWakeUp);
				break;
			case ScenePosType.Canyon_ToCell:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCell).transform;
				break;
			case ScenePosType.Canyon_ToCemetery:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCemetery).transform;
				break;
			case ScenePosType.Canyon_ToForest:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest).transform;
				break;
			case ScenePosType.Canyon_ToNoviceVillage:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToNoviceVillage).transform;
				break;
			case ScenePosType.Canyon_MissionEnemyA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyA);
				break;
			case ScenePosType.Canyon_MissionEnemyB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyB);
				break;
			case ScenePosType.Canyon_MissionEnemyC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyC);
				break;
			case ScenePosType.Canyon_MissionEnemyD:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyD);
				break;
			case ScenePosType.Canyon_CemeteryZombies:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_CemeteryZombies);
				break;
			case ScenePosType.Canyon_ForestKillAnimal:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_ForestKillAnimal);
				break;
			case ScenePosType.Canyon_CellKillAnimal:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_CellKillAnimal);
				break;
			case ScenePosType.Cell_HorseHide:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_HorseHide);
				break;
			case ScenePosType.Cell_ToCanyon:
				// The Cell, Cemetery and Forest exits back to the canyon share the ToCanyon key
				// with NV_ToCanyon; the ScenePosType prefix does not change which key is asked
				// for.
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform;
				break;
			case ScenePosType.Cell_NpcBurnA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_NpcBurnA);
				break;
			case ScenePosType.Cell_MissionEnemyA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_MissionEnemyA);
				break;
			case ScenePosType.Cell_MissionEnemyB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_MissionEnemyB);
				break;
			case ScenePosType.Cemetery_ToCanyon:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform;
				break;
			case ScenePosType.Cemetery_MissionEnemyA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyA);
				break;
			case ScenePosType.Cemetery_MissionEnemyB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyB);
				break;
			case ScenePosType.Cemetery_MissionEnemyC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyC);
				break;
			case ScenePosType.Cemetery_ArriveWaitZombiesA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesA);
				break;
			case ScenePosType.Cemetery_ArriveWaitZombiesB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesB);
				break;
			case ScenePosType.Cemetery_ArriveWaitZombiesC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesC);
				break;
			case ScenePosType.Cemetery_GoodsDropA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropA);
				break;
			case ScenePosType.Cemetery_GoodsDropB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropB);
				break;
			case ScenePosType.Cemetery_GoodsDropC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropC);
				break;
			case ScenePosType.Forest_ToCanyon:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform;
				break;
			case ScenePosType.Forest_ToMine:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToMine).transform;
				break;
			case ScenePosType.Forest_SaveNPC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_SaveNPC);
				break;
			case ScenePosType.Forest_MissionKillOgre:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_MissionKillOgre);
				break;
			case ScenePosType.Forest_GoodsDropA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropA);
				break;
			case ScenePosType.Forest_GoodsDropB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropB);
				break;
			case ScenePosType.Forest_GoodsDropC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropC);
				break;
			case ScenePosType.Mine_ToForest1:
				// The mine has two forest exits with separate keys, but GetMineJump below only
				// ever chooses Mine_ToForest1, so no jump helper here produces Mine_ToForest2.
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest1).transform;
				break;
			case ScenePosType.Mine_ToForest2:
				endPos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest2).transform;
				break;
			case ScenePosType.Mine_DestinationA:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationA);
				break;
			case ScenePosType.Mine_DestinationB:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationB);
				break;
			case ScenePosType.Mine_DestinationC:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationC);
				break;
			case ScenePosType.Mine_DestinationD:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationD);
				break;
			case ScenePosType.Mine_DestinationE:
				endPos = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationE);
				break;
		}
		// No fallback is tried, so a null from any of the controllers is returned unchanged.
		return endPos;
	}
	
	/// <summary>
	/// 得到相应地图跳转的人物位置
	/// </summary>
	/// <param name="fromScene"></param>
	/// <param name="toScene"></param>
	/// <returns></returns>
	public Transform GetSceneJumpPos(GameScenes fromScene, GameScenes toScene)
	{
		// Stays Null when fromScene has no case, and the final lookup then returns null.
		ScenePosType jumpPos = ScenePosType.Null;
		// Each helper knows only the exits of the scene being left, so a distant destination
		// resolves to the first exit on the way. For example, NoviceVillage to Mine gives
		// NV_ToCanyon; calling again from Canyon gives Canyon_ToForest, and from Forest gives
		// Forest_ToMine.
		switch(fromScene)
		{
			case GameScenes.NoviceVillage:
				jumpPos = GetNoviceVillageJump(toScene);
				break;
			case GameScenes.Bar:
				jumpPos = GetBarJump(toScene);
				break;
			case GameScenes.Canyon:
				jumpPos = GetCanyonJump(toScene);
				break;
			case GameScenes.Cell:
				jumpPos = GetCellJump(toScene);
				break;
			case GameScenes.Cemetery:
				jumpPos = GetCemeteryJump(toScene);
				break;
			case GameScenes.Forest:
				jumpPos = GetForestJump(toScene);
				break;
			case GameScenes.Mine:
				jumpPos = GetMineJump(toScene);
				break;
		}
		// The chosen exit goes through the same lookup as mission points, so a jump position is
		// simply the Transform of that exit.
		return GetScenePos(jumpPos);
	}
	
	
	/// <summary>
	/// 新手村的跳转位置
	/// </summary>
	/// <param name="scene"></param>
	/// <returns></returns>
	private ScenePosType GetNoviceVillageJump(GameScenes scene)
	{
		// Staying in NoviceVillage, or any scene not listed, leaves Null, so there is no jump
		// position.
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			case GameScenes.NoviceVillage:
				break;
			case GameScenes.Bar:
				re = ScenePosType.NV_ToBar;
				break;
			// Every scene other than the bar is reached through the canyon, so all of them use the
			// canyon exit.
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Mine:
			case GameScenes.Cemetery:
				re = ScenePosType.NV_ToCanyon;
				break;
		}
		return re;
	}
	
	/// <summary>
	/// 酒馆的跳转位置
	/// </summary>
	/// <param name="scene"></param>
	/// <returns></returns>
	private ScenePosType GetBarJump(GameScenes scene)
	{
		// The bar has a single exit, so the destination argument is never read and the village
		// exit is always returned, even when the destination is the bar itself.
		ScenePosType re = ScenePosType.Bar_ToNV;
		return re;
	}
	
	/// <summary>
	/// 峡谷的跳转位置
	/// </summary>
	/// <param name="scene"></param>
	/// <returns></returns>
	private ScenePosType GetCanyonJump(GameScenes scene)
	{
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			// The bar lies behind the village, so both destinations leave the canyon by the
			// village exit.
			case GameScenes.NoviceVillage:
			case GameScenes.Bar:
				re = ScenePosType.Canyon_ToNoviceVillage;
				break;
			case GameScenes.Canyon:
				break;
			case GameScenes.Cell:
				re = ScenePosType.Canyon_ToCell;
				break;
			case GameScenes.Cemetery:
				re = ScenePosType.Canyon_ToCemetery;
				break;
			// The mine is reached through the forest, so it shares the forest exit.
			case GameScenes.Forest:
			case GameScenes.Mine:	
				re = ScenePosType.Canyon_ToForest;
				break;
		}
		return re;
	}
	
	/// <summary>
	/// 监狱的跳转位置
	/// </summary>
	/// <param name="scene"></param>
	/// <returns></returns>
	private ScenePosType GetCellJump(GameScenes scene)
	{
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			// Every listed destination, the cell itself included, returns the cell's one exit to
			// the canyon; only unlisted scenes keep Null.
			case GameScenes.NoviceVillage:
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Bar:
			case GameScenes.Mine:
			case GameScenes.Cemetery:
				re = ScenePosType.Cell_ToCanyon;
				break;
		}
		return re;
	}
	
	/// <summary>
	/// Same shape as GetCellJump: the cemetery's only exit leads to the canyon, so every listed
	/// destination maps to Cemetery_ToCanyon.
	/// </summary>
	private ScenePosType GetCemeteryJump(GameScenes scene)
	{
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			case GameScenes.NoviceVillage:
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Bar:
			case GameScenes.Mine:
			case GameScenes.Cemetery:
				re = ScenePosType.Cemetery_ToCanyon;
				break;
		}
		return re;
	}
	
	/// <summary>
	/// The forest has two exits, one to the mine and one to the canyon, and the canyon exit serves
	/// every other destination.
	/// </summary>
	private ScenePosType GetForestJump(GameScenes scene)
	{
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			case GameScenes.NoviceVillage:
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Bar:
			case GameScenes.Cemetery:
				re = ScenePosType.Forest_ToCanyon;
				break;
			// Only the mine destination uses Forest_ToMine.
			case GameScenes.Mine:
				re = ScenePosType.Forest_ToMine;
				break;
		}
		return re;
	}
	/// <summary>
	/// Every listed destination leaves the mine by Mine_ToForest1, the first of its two forest
	/// exits.
	/// </summary>
	private ScenePosType GetMineJump(GameScenes scene)
	{
		ScenePosType re = ScenePosType.Null;
		switch(scene)
		{
			case GameScenes.NoviceVillage:
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Bar:
			case GameScenes.Mine:
			case GameScenes.Cemetery:
				re = ScenePosType.Mine_ToForest1;
				break;
		}
		return re;
	}
}
