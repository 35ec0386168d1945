/*
 * Fills the map's mission panel with the active mission's description and two special notes,
 * taking main or branch mission text from saved game data. It hides the panel when no mission is
 * running.
 */
using UnityEngine;

public class UI_Map_MissionDescribe : MonoBehaviour
{
	// asset refer
	public UILabel lMissionDescribe;
	public UILabel lMissionSpecial1;
	public UILabel lMissionSpecial2;
	
	public void Show()
	{
		// The panel is activated first; UpdateState may deactivate it again at once if no mission
		// is running.
		gameObject.SetActiveRecursively(true);
		UpdateState();
	}
	
	public bool IsShowing()
	{
		return gameObject.active;
	}
	
	void UpdateState()
	{
		if (MissionCtrl.IsInMission() == false)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		MissionUnlockType missionUnlockType = MissionUnlockType.Main;
		int missionID = 0;
		// The main mission wins whenever ReceivedCurMissionMain is set; otherwise the branch
		// mission ID is used, and that ID indexes the special-note arrays directly.
		if (GameDataSave.ReceivedCurMissionMain == true)
		{
			missionUnlockType = MissionUnlockType.Main;
			missionID = GameDataSave.MissionMainID;
		}
		else
		{
			missionUnlockType = MissionUnlockType.Branch;
			missionID = GameDataSave.MissionBranchID;
		}
		switch (missionUnlockType)
		{
		case MissionUnlockType.Main:
			lMissionDescribe.text = MissionString.GetLittleMissionMainDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
			lMissionSpecial1.text = MissionString.SpecialMissionMainDescibe1[missionID];
			lMissionSpecial2.text = MissionString.SpecialMissionMainDescibe2[missionID];
			break;
			
		case MissionUnlockType.Branch:
			lMissionDescribe.text = MissionString.GetLittleMissionBranchDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
			lMissionSpecial1.text = MissionString.SpecialMissionBranchDescibe1[missionID];
			lMissionSpecial2.text = MissionString.SpecialMissionBranchDescibe2[missionID];
			break;
		}
	}
	
	public void Hide(bool withAnimation)
	{
		// withAnimation is not read; the panel is always deactivated at once.
		gameObject.SetActiveRecursively(false);
	}
}
