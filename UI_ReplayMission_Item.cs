/*
 * Renders one mission row in the replay mission list and handles its buttons. Show stores the
 * mission type and ID, and UpdateState sends them to a main, branch or daily routine. Each routine
 * works out a state from loader data and GameDataSave flags. It then sets the name labels through
 * SetIconAndName, the reward slots through SetReward, the stars through SetStars and, for missions
 * not yet started, the tracking markers through SetNewState. Start binds all five buttons to
 * ButtonOnClicked, which acts on the stored type and ID and may claim a daily reward and redraw
 * the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ReplayMission_Item : MonoBehaviour {
	// 1.打开界面后被实例化（最后），自动调用函数
	// ***界面的显示***
	// 1.Show时被调用，显示传过来的missionID的状态
	// ***按钮的功能***
	// 1.重玩任务，调用MissionCtrl.GetInstance().ReplayMission(type, id)。同时退出界面
	// 2.领取奖励，奖励数据增加，同时显示领取后的文字，和按钮图片修改到了领取后
	// 3.放弃任务，打开放弃任务的确认界面
	
	// 1.按钮类
	public UIButton buttonReplay;
	public UIButton buttonClaim;
	public UIButton buttonGiveUp;
	public UIButton buttonTrack;
	public UIButton buttonTrackCancel;
	
	// 2.跳转图标类
	public UISprite sIconMain;
	public UISprite sIconSide;
	public UISprite sIconDaily;
	
	// 3.领取奖励类
	public UILabel lClaimed;
	public GameObject objectAllRewardItems;
	public GameObject objectRewardItem1;
	public UISprite spriteRewardItem1;
	public UILabel labelRewardItem1;
	public GameObject objectRewardItem2;
	public UISprite spriteRewardItem2;
	public UILabel labelRewardItem2;
	public GameObject objectRewardItem3;
	public UISprite spriteRewardItem3;
	public UILabel labelRewardItem3;
	
	// 4.星级
	public GameObject objectAllStarsItems;
	public UISprite spriteStarItem1Front;
	public UISprite spriteStarItem2Front;
	public UISprite spriteStarItem3Front;
	
	// 5.progress
	public GameObject objectProgress;
	public UISprite spriteProgress;
	public UILabel labelProgress;
	
	// 10.other
	public GameObject objectNew;			// 回放界面，是否要显示new字样。
	
	public GameObject objectTrack;			// 开始跟踪的标志
	public GameObject objectTracking;	// 正在跟踪的标志（有放弃按钮）
	public GameObject objectTrackingNoButton;	// 正在跟踪的标志（无放弃按钮）
	
	public UILabel lMissionNameShort;
	public UILabel lMissionNameLong;
	public UILabel lMissionNameNew;

	// 这个是给当前正在跑的用的
	MissionUnlockType missionType;
	int missionID;
	
	/// <summary>
	/// State derived per refresh from the mission's finished flag and whether it is the currently
	/// received mission; Null is only passed for daily missions, where SetIconAndName ignores the
	/// state.
	/// </summary>
	enum MissionState {
		Null,			// 任务没解锁
		NotStart,		// 任务解锁，没开始玩
		Playing,		// 任务解锁，开始玩，没结束
		Replaying,	// 任务完成，有奖励，可重玩
		Finished,		// 任务完成，没奖励，非当前任务
	}
	
	/// <summary>
	/// Every button shares one handler, which tells them apart by comparing the clicked GameObject
	/// against each button's GameObject.
	/// </summary>
	void Start () {
		UIEventListener.Get(buttonReplay.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonClaim.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGiveUp.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonTrack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonTrackCancel.gameObject).onClick = ButtonOnClicked;
	}
	
	/// <summary>
	/// Must be called before any state method, since missionID and missionType are only assigned
	/// here and every routine below reads them.
	/// </summary>
	public void Show(int _ID, MissionUnlockType _missionType) {
		
		gameObject.SetActiveRecursively(true);
		
		// 当前要显示的任务的ID
		missionID = _ID;
		
		// 当前要显示的任务的类型
		missionType = _missionType;
		
		// 显示的状态是？
		UpdateState();

		
	}
	
	/// <summary>
	/// A type outside Main, Branch and Daily matches no case, and the row is left as it was.
	/// </summary>
	public void UpdateState() {
		
		switch(missionType) {
		
		case MissionUnlockType.Main:
			SetMainMissionState();
			break;
		
		case MissionUnlockType.Branch:
			SetBranchMissionState();
			break;
		
		case MissionUnlockType.Daily:
			SetDailyMissionState();
			break;
		}
		
	}
	
	
	// 设置显示的ICON和名字（名字长短分类型，有没有未开始）
	void SetIconAndName(MissionState state) {
	
		switch(missionType) {
		
		case MissionUnlockType.Main:
			
			switch(state) {
			
			case MissionState.NotStart:
				lMissionNameNew.gameObject.SetActiveRecursively(true);
				lMissionNameShort.gameObject.SetActiveRecursively(true);
				lMissionNameLong.gameObject.SetActiveRecursively(false);
				lMissionNameShort.text = MissionString.MissionMainTitle[missionID];
				break;
			
			default:
				lMissionNameShort.gameObject.SetActiveRecursively(false);
				lMissionNameNew.gameObject.SetActiveRecursively(false);
				lMissionNameLong.gameObject.SetActiveRecursively(true);
				lMissionNameLong.text = MissionString.MissionMainTitle[missionID];
				break;
				
			}				
			
			sIconDaily.gameObject.SetActiveRecursively(false);
			sIconSide.gameObject.SetActiveRecursively(false);
			
			break;
		
		case MissionUnlockType.Branch:
			
			switch(state) {
			
			case MissionState.NotStart:
				lMissionNameNew.gameObject.SetActiveRecursively(true);
				lMissionNameShort.gameObject.SetActiveRecursively(true);
				lMissionNameLong.gameObject.SetActiveRecursively(false);
				lMissionNameShort.text = MissionString.MissionBranchTitle[missionID];
				break;
				
			default:
				lMissionNameShort.gameObject.SetActiveRecursively(false);
				lMissionNameNew.gameObject.SetActiveRecursively(false);
				lMissionNameLong.gameObject.SetActiveRecursively(true);
				lMissionNameLong.text = MissionString.MissionBranchTitle[missionID];
				break;
				
			}		
			
			sIconMain.gameObject.SetActiveRecursively(false);
			sIconDaily.gameObject.SetActiveRecursively(false);
			
			break;
		
		case MissionUnlockType.Daily:
			lMissionNameShort.gameObject.SetActiveRecursively(false);
			lMissionNameNew.gameObject.SetActiveRecursively(false);
			lMissionNameLong.gameObject.SetActiveRecursively(true);
			// Daily rows take their text from the daily description rather than a title table and
			// never show the short or new labels.
			lMissionNameLong.text = DailyMissionLoader.GetDailyMissionOriData(missionID).description;
			
			sIconMain.gameObject.SetActiveRecursively(false);
			sIconSide.gameObject.SetActiveRecursively(false);
			
			break;
		}
		
		
	}
	
	/// <summary>
	/// Example: if hasFinished is true and this ID equals GameDataSave.MissionMainID while
	/// ReceivedCurMissionMain is set, the state is Replaying. The same finished mission that is not
	/// the received one is Finished.
	/// </summary>
	void SetMainMissionState() {
		
		MissionState state = MissionState.Null;

		// Claim controls and progress are daily-only, so they are switched off before the
		// state-specific setup.
		lClaimed.gameObject.SetActiveRecursively(false);
		buttonClaim.gameObject.SetActiveRecursively(false);
		
		objectProgress.gameObject.SetActiveRecursively(false);

		MissionMainOriData ori = MissionMainLoader.GetMissionOriData(missionID);
		MissionMainRealData dat = MissionMainLoader.GetMissionMainRealData(missionID);

		// 判断任务的状态
		if(!dat.hasFinished) {
			
			// 任务还没完成
			if(GameDataSave.ReceivedCurMissionMain && GameDataSave.MissionMainID == missionID) {
				state = MissionState.Playing;
			}
			else {
				state = MissionState.NotStart;
			}
			
		}
		else {
			
			// 任务已完成
			if(GameDataSave.ReceivedCurMissionMain && GameDataSave.MissionMainID == missionID) {
				state = MissionState.Replaying;
			}
			else {
				state = MissionState.Finished;
			}
			
		}
		
		// 设置标题和按钮图片
		SetIconAndName(state);
		
		// IDs and nums are filled in step and must stay the same length, because SetReward reads
		// nums[i] for IDs[i].
		List<int> IDs = new List<int>();
		List<int> nums = new List<int>();
		
		// 根据任务状态显示不同的界面
		switch(state) {
		
		case MissionState.NotStart:
		
			buttonGiveUp.gameObject.SetActiveRecursively(false);
			buttonReplay.gameObject.SetActiveRecursively(false);

			// A negative reward ID marks an empty slot. With reward_ID1 = 5, reward_ID2 = -1 and
			// reward_ID3 = 8, two entries are passed and the second slot shows ID 8.
			if(ori.reward_ID1 >= 0) {
				IDs.Add(ori.reward_ID1);
				nums.Add(ori.reward_num1);
			}
			if(ori.reward_ID2 >= 0) {
				IDs.Add(ori.reward_ID2);
				nums.Add(ori.reward_num2);
			}
			if(ori.reward_ID3 >= 0) {
				IDs.Add(ori.reward_ID3);
				nums.Add(ori.reward_num3);
			}
			SetReward(IDs, nums);
		
			SetStars(0);

			// Only unstarted missions get the new and tracking markers; the other states hide
			// objectNew.
			SetNewState();
			
			break;
			
		case MissionState.Playing:
			
			// 显示放弃按钮
			buttonGiveUp.gameObject.SetActiveRecursively(true);
			objectNew.gameObject.SetActiveRecursively(false);
			
			// 重玩，副本不能点击
			buttonReplay.gameObject.SetActiveRecursively(false);

			if(ori.reward_ID1 >= 0) {
				IDs.Add(ori.reward_ID1);
				nums.Add(ori.reward_num1);
			}
			if(ori.reward_ID2 >= 0) {
				IDs.Add(ori.reward_ID2);
				nums.Add(ori.reward_num2);
			}
			if(ori.reward_ID3 >= 0) {
				IDs.Add(ori.reward_ID3);
				nums.Add(ori.reward_num3);
			}
			SetReward(IDs, nums);
		
			SetStars(0);
			break;
			
		case MissionState.Replaying:
			
			objectNew.gameObject.SetActiveRecursively(false);
			
			buttonReplay.gameObject.SetActiveRecursively(false);
			
			// Completed missions list the replay rewards, at most two, instead of the first-time
			// rewards.
			if(ori.replay_ID1 >= 0) {
				IDs.Add(ori.replay_ID1);
				nums.Add(ori.replay_num1);
			}
			if(ori.replay_ID2 >= 0) {
				IDs.Add(ori.replay_ID2);
				nums.Add(ori.replay_num2);
			}
			SetReward(IDs, nums);
		
			// star
			if(dat.hasFinishedSpecial1 && dat.hasFinishedSpecial2) {
				SetStars(3);
			}
			else if(!dat.hasFinishedSpecial1 && !dat.hasFinishedSpecial2) {
				SetStars(1);
			}
			else {
				SetStars(2);
			}
			
			break;
		
		case MissionState.Finished:
			
			// Replay is offered only while neither a main nor a branch mission is currently
			// received.
			if(!GameDataSave.ReceivedCurMissionMain && !GameDataSave.ReceivedCurMissionBranch) {
				buttonReplay.gameObject.SetActiveRecursively(true);
			}
			else {
				buttonReplay.gameObject.SetActiveRecursively(false);
			}
			buttonGiveUp.gameObject.SetActiveRecursively(false);
			objectNew.gameObject.SetActiveRecursively(false);
			if(ori.replay_ID1 >= 0) {
				IDs.Add(ori.replay_ID1);
				nums.Add(ori.replay_num1);
			}
			if(ori.replay_ID2 >= 0) {
				IDs.Add(ori.replay_ID2);
				nums.Add(ori.replay_num2);
			}
			SetReward(IDs, nums);
		
			// star
			if(dat.hasFinishedSpecial1 && dat.hasFinishedSpecial2) {
				SetStars(3);
			}
			else if(!dat.hasFinishedSpecial1 && !dat.hasFinishedSpecial2) {
				SetStars(1);
			}
			else {
				SetStars(2);
			}			
			
			break;
		}
		
	
		
	}
	
	/// <summary>
	/// Same state decision as the main routine, but it is keyed on ReceivedCurMissionBranch and
	/// MissionBranchID.
	/// </summary>
	void SetBranchMissionState() {
		
		MissionState state = MissionState.Null;

		lClaimed.gameObject.SetActiveRecursively(false);
		buttonClaim.gameObject.SetActiveRecursively(false);
		
		objectProgress.gameObject.SetActiveRecursively(false);

		MissionBranchOriData ori = MissionBranchLoader.GetMissionBranchOriData(missionID);
		MissionBranchRealData dat = MissionBranchLoader.GetMissionBranchRealData(missionID);

		// 判断任务的状态
		if(!dat.hasFinished) {
			
			// 任务还没完成
			if(GameDataSave.ReceivedCurMissionBranch && GameDataSave.MissionBranchID == missionID) {
				state = MissionState.Playing;
			}
			else {
				state = MissionState.NotStart;
			}
			
		}
		else {
			
			// 任务已完成
			if(GameDataSave.ReceivedCurMissionBranch && GameDataSave.MissionBranchID == missionID) {
				state = MissionState.Replaying;
			}
			else {
				state = MissionState.Finished;
			}
			
		}
		
		// 设置标题和按钮图片
		SetIconAndName(state);
		
		List<int> IDs = new List<int>();
		List<int> nums = new List<int>();
		
		// 根据任务状态显示不同的界面
		switch(state) {
		
		case MissionState.NotStart:
		
			buttonGiveUp.gameObject.SetActiveRecursively(false);
			buttonReplay.gameObject.SetActiveRecursively(false);

			
			if(ori.reward_ID1 >= 0) {
				IDs.Add(ori.reward_ID1);
				nums.Add(ori.reward_num1);
			}
			if(ori.reward_ID2 >= 0) {
				IDs.Add(ori.reward_ID2);
				nums.Add(ori.reward_num2);
			}
			if(ori.reward_ID3 >= 0) {
				IDs.Add(ori.reward_ID3);
				nums.Add(ori.reward_num3);
			}
			SetReward(IDs, nums);
		
			SetStars(0);
			
			SetNewState();
			break;
			
		// Unlike the main Playing case, this case does not set the give-up button.
		case MissionState.Playing:
			
			objectNew.gameObject.SetActiveRecursively(false);
			buttonReplay.gameObject.SetActiveRecursively(false);

			
			if(ori.reward_ID1 >= 0) {
				IDs.Add(ori.reward_ID1);
				nums.Add(ori.reward_num1);
			}
			if(ori.reward_ID2 >= 0) {
				IDs.Add(ori.reward_ID2);
				nums.Add(ori.reward_num2);
			}
			if(ori.reward_ID3 >= 0) {
				IDs.Add(ori.reward_ID3);
				nums.Add(ori.reward_num3);
			}
			SetReward(IDs, nums);
		
			SetStars(0);
			break;
			
		case MissionState.Replaying:
			
			objectNew.gameObject.SetActiveRecursively(false);
			
			buttonReplay.gameObject.SetActiveRecursively(false);
			
			if(ori.replay_ID1 >= 0) {
				IDs.Add(ori.replay_ID1);
				nums.Add(ori.replay_num1);
			}
			// Here replay_ID2 is added only when it is greater than zero, so an ID of 0 is skipped
			// in this case.
			if(ori.replay_ID2 > 0) {
				IDs.Add(ori.replay_ID2);
				nums.Add(ori.replay_num2);
			}
			SetReward(IDs, nums);
		
			// star
			if(dat.hasFinishedSpecial1 && dat.hasFinishedSpecial2) {
				SetStars(3);
			}
			else if(!dat.hasFinishedSpecial1 && !dat.hasFinishedSpecial2) {
				SetStars(1);
			}
			else {
				SetStars(2);
			}
			
			break;
		
		case MissionState.Finished:
			
			if(!GameDataSave.ReceivedCurMissionMain && !GameDataSave.ReceivedCurMissionBranch) {
				buttonReplay.gameObject.SetActiveRecursively(true);
			}
			else {
				buttonReplay.gameObject.SetActiveRecursively(false);
			}
			buttonGiveUp.gameObject.SetActiveRecursively(false);
			objectNew.gameObject.SetActiveRecursively(false);
			
			// In this state the first replay reward is added without the ID check used in the
			// other cases.
			IDs.Add(ori.replay_ID1);
			nums.Add(ori.replay_num1);
			
			SetReward(IDs, nums);
		
			// star
			if(dat.hasFinishedSpecial1 && dat.hasFinishedSpecial2) {
				SetStars(3);
			}
			else if(!dat.hasFinishedSpecial1 && !dat.hasFinishedSpecial2) {
				SetStars(1);
			}
			else {
				SetStars(2);
			}
			break;
		}
		
		
		
	}
	
	/// <summary>
	/// Daily rows have no stars, replay, give-up or new markers. The reward slots are always
	/// filled, and the claim area has three outcomes: already claimed, claimable, or in progress.
	/// </summary>
	void SetDailyMissionState() {
		
		SetIconAndName(MissionState.Null);
		
		buttonReplay.gameObject.SetActiveRecursively(false);
		buttonGiveUp.gameObject.SetActiveRecursively(false);
		objectNew.gameObject.SetActiveRecursively(false);
		objectAllStarsItems.SetActiveRecursively(false);
		
		// 获得dailyMission原始cap数据
		DailyMissionOriData dat = DailyMissionLoader.GetDailyMissionOriData(missionID);
		DailyMissionRealtimeData dat2 = DailyMissionLoader.GetDailyMissionRealtimeData();
		
		// Finds this mission's position in the current daily list, because hasReward is indexed by
		// that position. An ID that is not found falls back to index 0.
		int theIndexInCurrent = 0;
		for(int i = 0; i < dat2.curMissionID.Count; i++) {
			if(missionID == dat2.curMissionID[i]) {
				theIndexInCurrent = i;
				break;
			}
		}
		
		
		List<int> IDs = new List<int>();
		List<int> nums = new List<int>();
		if(dat.reward_gem > 0) {
			// Gem rewards are shown through goods ID 16 and gold rewards through goods ID 15; a
			// zero amount leaves its slot out.
			IDs.Add(16);
			nums.Add(dat.reward_gem);
		}
		if(dat.reward_gold > 0) {
			IDs.Add(15);
			nums.Add(dat.reward_gold);
		}
		SetReward(IDs, nums);
		
		// A claimed reward wins over the finished check, so a claimed mission shows only the
		// claimed text.
		if(dat2.hasReward[theIndexInCurrent]) {	// 已经领取了
			
			lClaimed.gameObject.SetActiveRecursively(true);
			buttonClaim.gameObject.SetActiveRecursively(false);
			
			objectProgress.gameObject.SetActiveRecursively(false);
		}
		else {
			if(DailyMissionLoader.IsDailyMissionFinished(missionID)) {
				// 任务完成了，可以领取
				
				lClaimed.gameObject.SetActiveRecursively(false);
				buttonClaim.gameObject.SetActiveRecursively(true);
				
				objectProgress.gameObject.SetActiveRecursively(false);
				
			}
			else {
				// 任务没完成，显示奖励和进度
			
				lClaimed.gameObject.SetActiveRecursively(false);
				buttonClaim.gameObject.SetActiveRecursively(false);
				
				objectProgress.gameObject.SetActiveRecursively(true);
				// Progress values are read from static DailyMissionLoader fields rather than
				// looked up by missionID.
				spriteProgress.fillAmount = DailyMissionLoader.progress;
				labelProgress.text = DailyMissionLoader.labelProgress;
				
				
					
			}
			
			
		}
		
		
	}
	
	/// <summary>
	/// Fills up to three reward slots from parallel lists and hides the unused ones. The icon comes
	/// from the goods' drop type and the label is the amount. A count above three matches no case
	/// and leaves the slots unchanged.
	/// </summary>
	void SetReward(List<int> IDs, List<int> nums) {
		
		switch(IDs.Count) {
		case 0:
			objectRewardItem1.SetActiveRecursively(false);
			objectRewardItem2.SetActiveRecursively(false);
			objectRewardItem3.SetActiveRecursively(false);
			break;
			
		case 1:
			objectRewardItem2.SetActiveRecursively(false);
			objectRewardItem3.SetActiveRecursively(false);
			spriteRewardItem1.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[0]).dropGoodsType);
			labelRewardItem1.text = nums[0].ToString();
			break;
			
		case 2:
			objectRewardItem3.SetActiveRecursively(false);
			
			spriteRewardItem1.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[0]).dropGoodsType);
			labelRewardItem1.text = nums[0].ToString();
			
			spriteRewardItem2.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[1]).dropGoodsType);
			labelRewardItem2.text = nums[1].ToString();
			break;
			
		case 3:
			spriteRewardItem1.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[0]).dropGoodsType);
			labelRewardItem1.text = nums[0].ToString();
			
			spriteRewardItem2.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[1]).dropGoodsType);
			labelRewardItem2.text = nums[1].ToString();
			
			spriteRewardItem3.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(IDs[2]).dropGoodsType);
			labelRewardItem3.text = nums[2].ToString();
			break;
		}
		
		
		
	}
	
	/// <summary>
	/// Turns on the first showNum front star sprites; values outside 0 to 3 change nothing.
	/// </summary>
	void SetStars(int showNum) {
		
		switch(showNum) {
		
		case 0:
			spriteStarItem1Front.gameObject.SetActiveRecursively(false);
			spriteStarItem2Front.gameObject.SetActiveRecursively(false);
			spriteStarItem3Front.gameObject.SetActiveRecursively(false);
			break;
			
		case 1:
			spriteStarItem1Front.gameObject.SetActiveRecursively(true);
			spriteStarItem2Front.gameObject.SetActiveRecursively(false);
			spriteStarItem3Front.gameObject.SetActiveRecursively(false);
			break;
		
		case 2:
			spriteStarItem1Front.gameObject.SetActiveRecursively(true);
			spriteStarItem2Front.gameObject.SetActiveRecursively(true);
			spriteStarItem3Front.gameObject.SetActiveRecursively(false);
			break;
			
		case 3:
			spriteStarItem1Front.gameObject.SetActiveRecursively(true);
			spriteStarItem2Front.gameObject.SetActiveRecursively(true);
			spriteStarItem3Front.gameObject.SetActiveRecursively(true);
			break;
		
		}
		
		
		
	}
	
	// new
	void SetNewState() {
		// All descendants are switched off, and then only the root is turned back on. This way at
		// most one marker set below becomes visible.
		objectNew.SetActiveRecursively(false);
		objectNew.active = true;
		
		// 有新任务，没追踪的。
		if(!MissionCtrl.ShouldNavMission) {		// 刚开始，没自动接取任务的时候
			
			if(!MissionCtrl.IsInMission()) {	// 不在新手引导中

				if(missionType == MissionUnlockType.Main) {
					// A main mission that IsMissionMainBeCoverd reports shows the track button;
					// otherwise it shows the tracking marker without a cancel button.
					if(MissionCtrl.GetInstance().IsMissionMainBeCoverd()) {		// 一级任务，第一次接，动画结束显示跟踪。
						objectTrack.SetActiveRecursively(true);
					}
					else {
						objectTrackingNoButton.SetActiveRecursively(true);
					}
					
				}
				
				else {	// 支线和剧情，直接显示跟踪标志
					objectTrack.SetActiveRecursively(true);
				}
				
			}
			
		}
		else {		// 正常情况
			
			// 是当前要跟踪的任务？
			if( (missionType == MissionCtrl.NavMissionType) && (MissionCtrl.NavMissionID == missionID) ) {
				
				if(missionType == MissionUnlockType.Main) {		// 一级
					objectTrackingNoButton.SetActiveRecursively(true);
				}
				else {		// 二级和支线
					objectTracking.SetActiveRecursively(true);
				}
				
			}
			else {
				objectTrack.SetActiveRecursively(true);
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Only daily missions have a claimable reward; other types do nothing here. Gem and gold are
	/// added to the save data, and the money display is refreshed.
	/// </summary>
	void ClaimReward() {
		
		switch(missionType) {
		
		case MissionUnlockType.Daily:
			
			// daily任务的奖励
			
			// 原始数据
			DailyMissionOriData ori = DailyMissionLoader.GetDailyMissionOriData(missionID);
			
			// 实时数据
			DailyMissionRealtimeData dat = DailyMissionLoader.GetDailyMissionRealtimeData();
			
			// Uses the same index lookup as SetDailyMissionState, so the claim flag is written to
			// the entry that the row reads back.
			int theIndexInCurrent = 0;
			for(int i = 0; i < dat.curMissionID.Count; i++) {
				if(missionID == dat.curMissionID[i]) {
					theIndexInCurrent = i;
					break;
				}
			}
			
			
			// 增加奖励数据，显示领取状态
			
			if(ori.reward_gem > 0) {
				GameDataSave.AddGem(ori.reward_gem);
			}
			if(ori.reward_gold > 0) {
				GameDataSave.AddGold(ori.reward_gold);
			}
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
			
			
			// Marking the entry claimed is what makes the following UpdateState show the claimed
			// text instead of the claim button.
			dat.hasReward[theIndexInCurrent] = true;
						
			break;
		}
		
		
	}
	
	/// <summary>
	/// Sets isEnabled on all five buttons at once; DisableButtons below does the reverse.
	/// </summary>
	public void EnableButtons() {
		buttonReplay.isEnabled = true;
		buttonClaim.isEnabled = true;
		buttonGiveUp.isEnabled = true;
		buttonTrack.isEnabled = true;
		buttonTrackCancel.isEnabled = true;
	}
	
	public void DisableButtons() {
		buttonReplay.isEnabled = false;
		buttonClaim.isEnabled = false;
		buttonGiveUp.isEnabled = false;
		buttonTrack.isEnabled = false;
		buttonTrackCancel.isEnabled = false;
	}
	
	
	void ButtonOnClicked(GameObject button) {
		// 重玩任务，设置标志后退出重玩界面。
		if(button == buttonReplay.gameObject) {
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);

			// ReplayMission runs first, and then the replay window is asked to hide.
			MissionCtrl.GetInstance().ReplayMission(missionType, missionID);			
			
			// 退出界面
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Hide, null);
		}
		
		// 领取奖励
		else if(button == buttonClaim.gameObject) {
		
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			
			ClaimReward();
			
			// Redraws this row so the claimed state replaces the claim button at once.
			UpdateState();
			
		}
		
		else if(button == buttonGiveUp.gameObject) {
		
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);

			// Opens the give-up confirmation and names the replay window as the caller. It passes
			// Main and 0 rather than this row's type and ID.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, 
				new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.ReplayMission, MissionUnlockType.Main, 0));
		}
		
		else if(button == buttonTrack.gameObject) {
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);

			// Tracking only plays the hint effect and does not redraw the list; cancelling below
			// does ask the list creator to update every row.
			MissionCtrl.GetInstance().TrackMission(missionType, missionID);
			
			// 蹦字特效，发射任务特效
			UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionAcceptPos, 4);
		}
		
		else if(button == buttonTrackCancel.gameObject) {
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);

			MissionCtrl.GetInstance().TrackMissionCancel();
			
			UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
		}
		
		
	}
	
}
