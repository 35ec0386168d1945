/*
 * Drives one game character: it caches the rig's bones and sibling components, steps a movement
 * state machine, turns the body toward a target yaw at a capped rate, and picks gait animations
 * from velocity according to the model type. InitPlayer has to run first because it creates the
 * PlayerData whose move parameters, steering and state machine almost every method reads or
 * writes. SetPlayerBones then fills the bone fields that mounting and look control depend on. An
 * outside loop calls MyUpdate once per game tick, which advances m_player, the state machine and
 * the rotation, then clears the per-tick run-back tag. The weapon half parents gun and knife
 * objects to hand, foot or back bones, sequences draw, holster, reload and shoot clips by gun
 * type, and keeps clip and reserve bullet counts in step with saved data and the UI.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Attachment targets that SetGunMount accepts. Each non-Null value selects the bone or bones
	/// that gunR, gunL or gunM are parented to. Null matches no case, so passing it moves nothing.
	/// </summary>
	public enum GunMountPos
	{
		Null,
		RightFoot,
		RightHand,
		DoubleFoots,
		DoubleHands,
		MiddleBack,
		MiddleFront,
	}
	
	/// <summary>
	/// Records whether the guns were last put on the body (Foot, set by MountGunToFoot) or in the
	/// hands (Hand, set by MountGunToHands). IsHoldingGun is true only for Hand.
	/// </summary>
	public enum GunMountPart
	{
		Null,
		Foot,
		Hand,
	}
	
	/// <summary>
	/// Advanced first in MyUpdate. Its m_dPlayerBaseData supplies the modelType and AI data (crawl
	/// flag, animalType) that nearly every animation chooser switches on, so those methods need it
	/// assigned.
	/// </summary>
	public PlayerBase m_player;
	
	/// <summary>
	/// Created in InitPlayer. Its m_dMoveParam holds destAngle, lastAngle, destPos, currentVelocity
	/// and currentRunType, the state shared by the rotation, movement and gait methods. Its
	/// steering and move machine receive the commands issued by SetCurrentMoveStates.
	/// </summary>
	public PlayerData m_dPlayerData;
	/// <summary>
	/// Start derives this as m_dMaxTurnRate / 360 clamped to [0, 1]; with the default rate of 360
	/// it becomes 1, and with 180 it becomes 0.5.
	/// </summary>
	[HideInInspector]
	public float m_dRotateSpeed		= 0;
	
	/// <summary>
	/// Both turn rates are in degrees per second. RotateDeltaTime multiplies them by the tick
	/// length to get the largest yaw change allowed in one step.
	/// </summary>
	public float m_dMaxIdleTurnRate = 360f;
	public float m_dMaxTurnRate = 360f;
	
	/// <summary>
	/// When true, RotateDeltaTime uses m_dMaxIdleTurnRate while IsMoving is false and
	/// m_dMaxTurnRate while moving; when false it always uses m_dMaxTurnRate.
	/// </summary>
	public bool EnableIdleTurnRate = false;
	
	/// <summary>
	/// Backing field of EnableTimeRotate. While it is false, MyUpdate skips RotateDeltaTime, so
	/// destAngle can change without the body turning until it is set back to true.
	/// </summary>
	private bool enableTimeRotate = true;
	
	//骨骼
	public Transform Root;
	/// <summary>
	/// Bone fields below are filled by SetPlayerBones, and which ones get set depends on the
	/// ModelBonesType case. Fields a case does not assign keep their earlier value, so for example
	/// animal rigs have no hand or gun bones.
	/// </summary>
	[HideInInspector]
	public Transform Body;
	[HideInInspector]
	public Transform DownHalfBody;
	[HideInInspector]
	public Transform UpHalfBody;
	[HideInInspector]
	public Transform UpperArm;
	[HideInInspector]
	public Transform Neck;
	[HideInInspector]
	public Transform Head;
	[HideInInspector]
	public Transform RUpper;
	[HideInInspector]
	public Transform RUpperArm;
	[HideInInspector]
	public Transform RHand;
	[HideInInspector]
	public Transform LUpper;
	[HideInInspector]
	public Transform LUpperArm;
	[HideInInspector]
	public Transform LHand;
	[HideInInspector]
	public Transform LLeg;
	[HideInInspector]
	public Transform RLeg;
	[HideInInspector]
	public Transform DrinkHands;
	
	/// <summary>
	/// Finger bones looked up only in the Cowboy and NPC cases of SetPlayerBones.
	/// </summary>
	[HideInInspector]
	public Transform LHandBride; //马的左手绳子
	[HideInInspector]
	public Transform RHandBride; //马的右手绳子
	
	
	/// <summary>
	/// Gun attachment bones. The Cowboy and NPC rigs use different child names for the side mounts,
	/// while both use the same middle mounts. SetGunMount and EnemyGunShootHit read them.
	/// </summary>
	[HideInInspector]
	public Transform gunLeftHand;
	[HideInInspector]
	public Transform gunLeftFoot;
	[HideInInspector]
	public Transform gunRightHand;
	[HideInInspector]
	public Transform gunRightFoot;
	[HideInInspector]
	public Transform gunMiddleBack;
	[HideInInspector]
	public Transform gunMiddleFront;
	
	/// <summary>
	/// knifeHand is looked up under the right hand in the Cowboy and NPC cases;
	/// MountKnifeToRightHand parents the knife to it.
	/// </summary>
	[HideInInspector]
	public Transform knifeMiddleBack;
	[HideInInspector]
	public Transform knifeHand;
	
	/// <summary>
	/// Weapon objects moved between mount bones by SetGunMount. Any of them may be null, and the
	/// hide, show and mount helpers check each one; PlayerHasGun is true when at least one is set.
	/// </summary>
	[HideInInspector]
	public GameObject gunR;
	[HideInInspector]
	public GameObject gunL;
	[HideInInspector]
	public GameObject gunM;
	
	[HideInInspector]
	public GameObject knife;
	
	/// <summary>
	/// Used by SetShadowEnable only when realtime shadows are off; otherwise the
	/// CharacterShadowTest component is toggled instead.
	/// </summary>
	[HideInInspector]
	public GameObject Shadow;
	
	/// <summary>
	/// Horse-only transforms, assigned in the Horse case of SetPlayerBones. They include the head
	/// and bridle bones, the point a rider hangs from, and the markers for mounting, dismounting
	/// and falling off.
	/// </summary>
	[HideInInspector]
	public Transform HorseHeadTransform;
	[HideInInspector]
	public Transform LBrideTransform;
	[HideInInspector]
	public Transform RBrideTransform;
	
	[HideInInspector]
	public Transform HumanHangParent;
	[HideInInspector]
	public Transform TakeOnLeftHorse;
	[HideInInspector]
	public Transform TakeOffLeftHorse;
	[HideInInspector]
	public Transform TakeOnRightHorse;
	[HideInInspector]
	public Transform TakeOffRightHorse;
	[HideInInspector]
	public Transform TakeOnBackHorse;
	[HideInInspector]
	public Transform DieFallOff;
	[HideInInspector]
	public Transform HorseDieFallOff;
	[HideInInspector]
	public Transform Groom_show;
	
	/// <summary>
	/// Hit colliders for head and body, toggled together with MoveCollider by DisableAllCollider
	/// and EnableAllCollider.
	/// </summary>
	[HideInInspector]
	public BoxCollider bodyBoxCollider;
	[HideInInspector]
	public BoxCollider headBoxCollider;
	//碰撞体 , 用于与地图和其他角色碰撞
	public BoxCollider MoveCollider;
	//动作
	[HideInInspector]
	public AnimationCtrl animationCtrl;
	//Look controller
	[HideInInspector]
	public HeadLookController headLookCtrl;
	/// <summary>
	/// Three gun-look controllers, configured by InitGunLookParam. EnableLook turns on only the one
	/// matching currentGunType: R for RightGun, gunLookCtrlD for DoubleGun, M for long guns.
	/// </summary>
	[HideInInspector]
	public GunLookControllerR gunLookCtrlR;
	[HideInInspector]
	public GunLookControllerL gunLookCtrlD;
	[HideInInspector]
	public GunLookControllerM gunLookCtrlM;
	//导航网格
	[HideInInspector]
	public NavMeshAgent navMeshAgent;
	//影子
	[HideInInspector]
	public CharacterShadowTest shadowTest;
	//在摄像机视野内的脚本
	[HideInInspector]
	public InCameraVisable inCameraVisable;
	
	//马缰绳
	public LinerHorse bridgeRenderer;
	
	/// <summary>
	/// The move type most recently passed to SetCurrentMoveStates. It starts at Null, so an early
	/// request for Null or for the same type returns before calling ChangeState.
	/// </summary>
	private CommonMoveStates.MoveType currentMoveType = CommonMoveStates.MoveType.Null;
	/// <summary>
	/// The last ArriveParam unpacked by SetCurrentMoveStates for one of the arrive move types.
	/// </summary>
	private ArriveParam arrivePara;
	
	//看的目标
	private Player LookTarget;
	/// <summary>
	/// Written only by MountGunToFoot and MountGunToHands; read by IsHoldingGun.
	/// </summary>
	[HideInInspector]
	public GunMountPart currentGunMountPart;
	/// <summary>
	/// takingGun and pullingGunAni remember which draw or holster clip was started (standing or
	/// running variant), so the finish checks query that same clip. idleAni does the same for
	/// PlayIdle, PlayIdleAdd and IsIdleFinished.
	/// </summary>
	private AnimationType takingGun;
	private AnimationType pullingGunAni;
	private AnimationType idleAni;
	
	//Run动画参数
	private float walkAniSpeed_human = 1.7f;
	/// <summary>
	/// Human gait tuning. Velocity divided by walkAniSpeed_human or runAniSpeed_human gives the
	/// clip playback rate. runspeed_human (3) is the walk-to-run threshold from idle or walk
	/// states, while walkSpeed_human (2.5) is the run-to-walk threshold from run states, so between
	/// 2.5 and 3 m/s the current gait is kept. idleSpeed (0.1 m/s) separates idle from moving
	/// everywhere.
	/// </summary>
	private float runAniSpeed_human  = 3.75f;
	private float walkSpeed_human = 2.5f;
	private float runspeed_human  = 3f;
	private float idleSpeed = 0.1f;
	
	/// <summary>
	/// Horse gait tuning: below 4 m/s walk, below 13 run, otherwise rush, with the same thresholds
	/// from every state. Playback rate is velocity over 3, 6 or 10; for example 9 m/s gives run at
	/// 9 / 6 = 1.5, which PlayRun clamps to 1.1.
	/// </summary>
	private float walkAniSpeed_horse = 3f;
	private float runAniSpeed_horse  = 6f; 
	private float rushAniSpeed_horse  = 10f;
	private float walkSpeed_horse = 4f;
	private float runspeed_horse = 13f;
	
	/// <summary>
	/// Walk-to-run thresholds for zombies, ogres, the animals handled by
	/// PlayAnimalRunAnimationWithVel, and the Lady model. These clips always play at speed 1, so
	/// the thresholds only choose between clips.
	/// </summary>
	private float idle2RunSpeed_zombies = 1.2f;
	
	private float idle2RunSpeed_ogre = 1.2f;
	
	private float idle2RunSpeed_Cheetah = 2f;
	
	private float idle2RunSpeed_Lady = 1.2f;
	
	/// <summary>
	/// Set by PlayDieAnimation and returned from it; a model type it does not handle gets back the
	/// previous value.
	/// </summary>
	private AnimationType curDieAni;
	
	//时间敏感的动画逻辑更新
	private FlexibleTimeRegulatorFirstTime m_dRunLookTimeRegulator = new FlexibleTimeRegulatorFirstTime();
	//后退动画tag
	private bool tagRunBack = false;	
	/// <summary>
	/// Copy of tagRunBack that ClearUpdateTags does not reset. JudgeRunBackFront reuses it when the
	/// angle falls in its 80 to 100 degree dead band, so the previous choice holds there.
	/// </summary>
	private bool tagRunBackNotClear = false;
	
	/// <summary>
	/// currentGunType is what the character is using now and may be Knife. lastGunType only ever
	/// records one of the four firearm types, and it decides where guns are mounted and what
	/// EnableGun restores.
	/// </summary>
	private GunType currentGunType = GunType.Null;
	private GunType lastGunType = GunType.Null;
	
	/// <summary>
	/// Set through IsHoldingGunIdle(bool). While true, forward running in
	/// PlayHumanRunAnimationWithVel also plays a gun-holding run clip on the second animation
	/// layer.
	/// </summary>
	private bool isHoldingGunIdle = false;
	
	/// <summary>
	/// Must run before any method that touches m_dPlayerData or animationCtrl. It expects an
	/// AnimationCtrl on the same object, since it writes the back-reference into it. The other
	/// components may be absent; the nav and shadow helpers check them for null.
	/// </summary>
	public void InitPlayer(PlayerBaseType type)
	{
		animationCtrl = gameObject.GetComponent<AnimationCtrl>();
		animationCtrl.player = this;
		
		// PlayerData receives this Player as well as the type; its move machine, steering and move
		// parameters are what the rest of this class drives.
		m_dPlayerData = new PlayerData(type,this);
		
		headLookCtrl = gameObject.GetComponent<HeadLookController>();
		gunLookCtrlR = gameObject.GetComponent<GunLookControllerR>();
		gunLookCtrlD = gameObject.GetComponent<GunLookControllerL>();
		gunLookCtrlM = gameObject.GetComponent<GunLookControllerM>();
		
		navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		shadowTest = gameObject.GetComponent<CharacterShadowTest>();
		inCameraVisable = gameObject.GetComponent<InCameraVisable>();
	}
	
	/// <summary>
	/// Resolves bone references by walking a fixed hierarchy with Transform.FindChild, where a path
	/// containing '/' descends several levels in one call. Each lookup starts from a bone found
	/// just before it, so the rig must contain every name its case asks for: a missing bone leaves
	/// a null that the next FindChild call dereferences. A type with no case assigns nothing.
	/// </summary>
	public void SetPlayerBones(Transform root , ModelBonesType bonesType)
	{
		switch(bonesType)
		{
			case ModelBonesType.Cowboy:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = Body.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Head");
				RUpper = Neck.FindChild("Bip001 R Clavicle");
				RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
				// The hand is reached through the forearm in one path, so RHand is two levels
				// below RUpperArm.
				RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
				RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");
				LUpper = Neck.FindChild("Bip001 L Clavicle");
				LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
				LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
				LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");
				LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
				RLeg = DownHalfBody.FindChild("Bip001 R Thigh");
			
				gunLeftHand = LHand.FindChild("Bip001_L_ Prop");
				gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop_point");
			
				gunRightHand = RHand.FindChild("Bip001_R_ Prop");
				gunRightFoot = RLeg.FindChild("Bip001_R_ Prop_point");
			
				gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");
				// A long gun held in front is parented under the right hand, while the back mount
				// hangs from the upper spine.
				gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");
			
				knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");
				break;		
			}
			case ModelBonesType.Horse:
			{
				Root = root;
				UpHalfBody = Root.FindChild("horse:Bip001/horse:Bip001 Pelvis/horse:Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("horse:Bip001 Spine1/horse:Bip001 Spine2");
				Neck = UpperArm.FindChild("horse:Bip001 Neck");
				// HorseHeadTransform and Neck resolve to the same bone; Head is then found three
				// levels further down through it.
				HorseHeadTransform = UpperArm.FindChild("horse:Bip001 Neck");
				Head = HorseHeadTransform.FindChild("horse:Bip001 Neck1/horse:Bip001 Neck2/horse:Bip001 Head");
				
				LBrideTransform = Head.FindChild("bridle_L");
				RBrideTransform = Head.FindChild("bridle_R");
				
				// The rider attachment and the mount, dismount and fall markers are looked up from
				// the root, not from the skeleton.
				HumanHangParent = Root.FindChild("horse:Bip001/cowboy");
				TakeOnLeftHorse = Root.FindChild("TakeOn_Left");
				TakeOffLeftHorse = Root.FindChild("TakeOff_Left");
				TakeOnRightHorse = Root.FindChild("TakeOn_Right");
				TakeOffRightHorse = Root.FindChild("TakeOff_Right");
				TakeOnBackHorse = Root.FindChild("TakeOn_black");
				HorseDieFallOff = Root.FindChild("horseFallOff");
				DieFallOff = Root.FindChild("horseFallDie");
				Groom_show = Root.FindChild("Groom_show");
			
				break;		
			}
			case ModelBonesType.NPC:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = Body.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Head");
				RUpper = Neck.FindChild("Bip001 R Clavicle");
				RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
				RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
				RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");
				LUpper = Neck.FindChild("Bip001 L Clavicle");
				LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
				LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
				LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");
				LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
				RLeg = DownHalfBody.FindChild("Bip001 R Thigh");
			
				// The NPC rig names its side gun mounts Prop001 and Prop002, unlike the Cowboy
				// rig, although the middle and knife mounts match.
				gunLeftHand = LHand.FindChild("Bip001_L_ Prop001");
				gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop001_point");
			
				gunRightHand = RHand.FindChild("Bip001_R_ Prop002");
				gunRightFoot = RLeg.FindChild("Bip001_R_ Prop002_point");
			
				gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");
				gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");
			
				knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");
				
				// DrinkHands is only assigned for the NPC rig, under its right hand.
				DrinkHands = RHand.FindChild("NPC_Blacksmith_tool02_bone01");
				break;		
			}
			case ModelBonesType.Zombies:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = Body.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Head");
				RUpper = Neck.FindChild("Bip001 R Clavicle");
				RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
				RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
				LUpper = Neck.FindChild("Bip001 L Clavicle");
				LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
				LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
				LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
				RLeg = DownHalfBody.FindChild("Bip001 R Thigh");
				break;		
			}
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				// From here on, the rigs find the spine under the pelvis rather than directly
				// under Bip001 as in the Cowboy, NPC and Zombies cases.
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Head");
				RUpper = Neck.FindChild("Bip001 R Clavicle");
				RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
				RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
				LUpper = Neck.FindChild("Bip001 L Clavicle");
				LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
				LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
				LLeg = DownHalfBody.FindChild("Bip001 L Thigh");
				RLeg = DownHalfBody.FindChild("Bip001 R Thigh");
				break;		
			}
			case ModelBonesType.Lady:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Head");
				RUpper = Neck.FindChild("Bip001 R Clavicle");
				RUpperArm = RUpper.FindChild("Bip001 R UpperArm");
				RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");
				LUpper = Neck.FindChild("Bip001 L Clavicle");
				LUpperArm = LUpper.FindChild("Bip001 L UpperArm");
				LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");
				// This rig looks its thighs up under the spine instead of the pelvis.
				LLeg = UpHalfBody.FindChild("Bip001 L Thigh");
				RLeg = UpHalfBody.FindChild("Bip001 R Thigh");
				break;		
			}
			case ModelBonesType.Cheetah:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				// The Cheetah and Bear rigs have a Spine2 before the neck and a Neck1 before the
				// head. No arm, leg or mount bones are set, so gun and look-bending code that
				// needs them cannot be used with these models.
				Neck = UpperArm.FindChild("Bip001 Spine2/Bip001 Neck");
				Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");
				break;		
			}			
			case ModelBonesType.Bear:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Spine2/Bip001 Neck");
				Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");
				break;		
			}
			case ModelBonesType.Wolf:
			{
				Root = root;
				// The Wolf rig uses the Bip01 prefix instead of Bip001.
				Body = Root.FindChild("Bip01");
				DownHalfBody = Body.FindChild("Bip01 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip01 Spine");
				UpperArm = UpHalfBody.FindChild("Bip01 Spine1");
				Neck = UpperArm.FindChild("Bip01 Neck");
				Head = Neck.FindChild("Bip01 Head");
				break;		
			}	
			case ModelBonesType.Deer:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");
				break;		
			}	
			case ModelBonesType.Fox:
			{
				Root = root;
				Body = Root.FindChild("Bip001");
				DownHalfBody = Body.FindChild("Bip001 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");
				UpperArm = UpHalfBody.FindChild("Bip001 Spine1");
				Neck = UpperArm.FindChild("Bip001 Neck");
				Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");
				break;		
			}	
			case ModelBonesType.Eagle:
			{
				Root = root;
				Body = Root.FindChild("Bip01");
				DownHalfBody = Body.FindChild("Bip01 Pelvis");
				UpHalfBody = DownHalfBody.FindChild("Bip01 Spine");
				// The Eagle has no Spine1, so UpperArm is the same bone as UpHalfBody and anything
				// bending UpperArm bends the spine.
				UpperArm = UpHalfBody;
				Neck = UpperArm.FindChild("Bip01 Neck");
				Head = Neck.FindChild("Bip01 Head");
				break;		
			}
		}	
	}
	
	/// <summary>
	/// Forwards to the InCameraVisable component found by InitPlayer, so InitPlayer must have run
	/// first.
	/// </summary>
	public void FindSkinMeshRenders()
	{
		inCameraVisable.FindSkinMeshRenders();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Example: with m_dMaxTurnRate = 720 the quotient is 2, so Min gives 1; a negative rate
		// gives 0 through Max.
		m_dRotateSpeed = Mathf.Max(0, Mathf.Min(m_dMaxTurnRate / 360, 1));
		
		// The regulator is recreated here and given the head-look refresh period, which replaces
		// the one built by the field initializer. SetPlayerHeadDirWithRock polls it.
		m_dRunLookTimeRegulator = new FlexibleTimeRegulatorFirstTime();
		m_dRunLookTimeRegulator.ResetPeriodTime(ParamData.HeadLookRunUpdateTime);
	}
	
	/// <summary>
	/// Per-tick entry point, called from outside rather than by Unity's Update. The order matters.
	/// The state machine runs first and may set velocity, destAngle and the run-back tag, then
	/// rotation follows, and the tag is cleared last. Anything that reads tagRunBack must therefore
	/// run inside the same tick, after the tag is set.
	/// </summary>
	public void MyUpdate()
	{
		if(m_player != null)
		{
			m_player.MyUpdate();
		}
			
		//状态机Update		
		if(m_dPlayerData.m_pPlayerMoveMachine != null)
		{
			// The state machine is stepped only when PlayerData created one; a null machine just
			// skips movement logic for this tick.
			m_dPlayerData.m_pPlayerMoveMachine.Update();
		}
		
		//旋转处理
		if(EnableTimeRotate)
		{
			// Uses the fixed game tick length, the same step Translate and TranslateWithSamplePos
			// use to integrate velocity.
			RotateDeltaTime(GameCtrlData.updateTime);	
		}			
		
		// Resets tagRunBack every tick, so code that wants backward gaits has to call
		// SetRunBackTag or JudgeRunBackFront again on each tick.
		ClearUpdateTags();
	}
	
	public CommonMoveStates.MoveType GetMoveType()
	{
		return currentMoveType;	
	}
	
	/// <summary>
	/// Switches the movement state, skipping ChangeState when the requested type is already
	/// current. For Null and Idle the early return comes first. RockCtrl, NavAgentMove and the
	/// arrive types refresh their speed, target and deceleration before the check, so re-sending
	/// the same type updates the parameters without restarting the state. A value with no case
	/// changes no state but is still recorded as currentMoveType.
	/// </summary>
	public void SetCurrentMoveStates(CommonMoveStates.MoveType moveType , System.Object param = null)
	{		
		switch(moveType)
		{
		case CommonMoveStates.MoveType.Null:
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.NULL.Instance);
			break;
		case CommonMoveStates.MoveType.Idle:
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.Idle.Instance);
			break;
		case CommonMoveStates.MoveType.RockCtrl:			
			// The steering always follows GameCtrl's controlled player in this mode, and its top
			// speed is reset from the move parameters on every call.
			m_dPlayerData.steering.ctrPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;	
			m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.RockCtrl.Instance);
			break;	
		case CommonMoveStates.MoveType.NavAgentMove:
			// param must be a boxed float here. Unboxing null or another type throws before the
			// agent speed is set.
			float speed = (float)param;			
			SetNavMesSpeed(speed);			
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.NavAgentMove.Instance);
			break;
		case CommonMoveStates.MoveType.ArriveNoNav:
			// For all four arrive types, param must be an ArriveParam. destPos is stored first
			// because SetTarget is then given that stored value, and the speed type, speed and
			// deceleration are pushed to the steering before any state change.
			arrivePara = (ArriveParam)param;			
			m_dPlayerData.m_dMoveParam.destPos = arrivePara.destination;
			m_dPlayerData.steering.SetMaxSpeed(arrivePara.speedType,arrivePara.speed); //influlencing when in arrive state
			m_dPlayerData.steering.SetTarget(m_dPlayerData.m_dMoveParam.destPos);
			m_dPlayerData.steering.SetAcc(arrivePara.deceleration);		
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.Arrive.Instance);		
			break;
		case CommonMoveStates.MoveType.ArriveBackNoNav:
			arrivePara = (ArriveParam)param;
			m_dPlayerData.m_dMoveParam.destPos = arrivePara.destination;
			m_dPlayerData.steering.SetMaxSpeed(arrivePara.speedType,arrivePara.speed);	 //influlencing when in arrive state
			m_dPlayerData.steering.SetTarget(m_dPlayerData.m_dMoveParam.destPos);
			m_dPlayerData.steering.SetAcc(arrivePara.deceleration);		
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.ArriveBackNoNav.Instance);	
			break;
		case CommonMoveStates.MoveType.ArriveNoAnimation:
			arrivePara = (ArriveParam)param;			
			m_dPlayerData.m_dMoveParam.destPos = arrivePara.destination;
			m_dPlayerData.steering.SetMaxSpeed(arrivePara.speedType,arrivePara.speed); //influlencing when in arrive state
			m_dPlayerData.steering.SetTarget(m_dPlayerData.m_dMoveParam.destPos);
			m_dPlayerData.steering.SetAcc(arrivePara.deceleration);
			
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.ArriveNoAnimation.Instance);		
			break;
		case CommonMoveStates.MoveType.ArriveNoNavNoAni:
			arrivePara = (ArriveParam)param;				
			m_dPlayerData.m_dMoveParam.destPos = arrivePara.destination;
			m_dPlayerData.steering.SetMaxSpeed(arrivePara.speedType,arrivePara.speed); //influlencing when in arrive state
			m_dPlayerData.steering.SetTarget(m_dPlayerData.m_dMoveParam.destPos);
			m_dPlayerData.steering.SetAcc(arrivePara.deceleration);			
			if(currentMoveType == moveType)
			{
				return;	
			}
			m_dPlayerData.m_pPlayerMoveMachine.ChangeState(CommonMoveStates.ArriveNoNavNoAni.Instance);		
			break;
		}
		// Reached only when the state actually changed or the type fell through the switch; early
		// returns leave currentMoveType untouched.
		currentMoveType = moveType;
	}
	
	/// <summary>
	/// Flattened forward vector. Rotate only ever sets a yaw, so forward is normally horizontal
	/// already and this vector has length 1.
	/// </summary>
	public Vector3 Heading()
	{
		return new Vector3( transform.forward.x , 0 , transform.forward.z);
	}	
	
	
	//!!!角色的它的转角，其实就是转换的相当于初始的角度，即forward方向，而不是当前的计算方向，往一个方向转了。
	public void SetRotation(Vector3 heading)
	{		
		// Snaps to face the given direction. The angle from the current heading to the target is
		// added to the current yaw to give destAngle, and the body is then rotated by the same
		// angle at once, so RotateDeltaTime finds nothing left to turn. The target's y is zeroed
		// so only horizontal direction counts.
		heading.y = 0;
		
		float angle = MathfVec.GetAngleBetweenVec3(Heading() , heading);
		
		m_dPlayerData.m_dMoveParam.SetDestRotation(transform.eulerAngles.y + angle);
		
		Rotate(angle);
	}
	
	/// <summary>
	/// Takes an absolute yaw. Example: the current yaw is 30 and angle is 90, so destAngle becomes
	/// 90 and Rotate(60) brings the body to 90 immediately.
	/// </summary>
	public void SetRotation(float angle)
	{
		m_dPlayerData.m_dMoveParam.SetDestRotation(angle);
		Rotate(angle - transform.rotation.eulerAngles.y );
	}	
	
	/// <summary>
	/// Snaps instantly to the camera's flattened forward through SetRotation.
	/// </summary>
	public void SetRotationCameraDir()
	{
		Vector3 dir = GameCtrl.GetInstance().cameraCtrl.transform.forward;
		dir.y = 0;
		SetRotation(dir);
	}
	
	/// <summary>
	/// Unlike SetRotationCameraDir, this only sets destAngle, so the body turns gradually through
	/// RotateDeltaTime at the capped rate.
	/// </summary>
	public void RotateToCameraDir()
	{
		Vector3 dir = GameCtrl.GetInstance().cameraCtrl.transform.forward;
		RotateToDir(dir);
	}
		
	public void RotateToDir(Vector3 dir)
	{
		// Dropping y means a camera pitched up or down still yields a purely horizontal target.
		dir.y = 0;
		
		float angle = MathfVec.GetAngleBetweenVec3(Heading() , dir);
		
		m_dPlayerData.m_dMoveParam.SetDestRotation(transform.eulerAngles.y + angle);
	}	
	
	public void RotateToDes(float angle)
	{		
		m_dPlayerData.m_dMoveParam.SetDestRotation(angle);
	}
	
	/// <summary>
	/// Asks whether the yaw change is large enough to play a turning clip, using a lower or higher
	/// threshold from ParamData depending on whether the character is moving.
	/// </summary>
	public bool HorseNeedPlayRotateAni()
	{
		if(IsMoving())
		{
			return Mathf.Abs(GetHorseAniRotateAngle()) >= ParamData.ShouldRotateAngleRunning;
		}
		else
		{
			return Mathf.Abs(GetHorseAniRotateAngle()) >= ParamData.ShouldRotateAngleNotRun;
		}
	}
	
	/// <summary>
	/// lastAngle is the yaw recorded at the start of the most recent RotateDeltaTime step, so this
	/// is the distance between the target and where that step began.
	/// </summary>
	public float GetHorseAniRotateAngle()
	{
		return m_dPlayerData.m_dMoveParam.destAngle - m_dPlayerData.m_dMoveParam.lastAngle;
	}
		
	/// <summary>
	/// Turns toward destAngle by at most rate times deltaTime. Example: a rate of 360 degrees per
	/// second and a tick of 0.02 s allow 7.2 degrees. With destAngle 100 and yaw 90 the difference
	/// is 10, so the body turns 7.2; on the next tick the remaining 2.8 is under the cap and is
	/// applied in full. Negative differences are capped at -7.2 in the same way.
	/// </summary>
	public void RotateDeltaTime(float deltaTime)
	{				
		float currentAngle = transform.eulerAngles.y;
		
		float maxrate = 0;
		
		
		//判断player在空闲下的属性 
		if(EnableIdleTurnRate)
		{
			// This branch is reached only when EnableIdleTurnRate is set; it picks the moving or
			// idle rate from IsMoving.
			if(IsMoving())
			{
				maxrate = m_dMaxTurnRate * deltaTime;
			}
			else
			{
				maxrate = m_dMaxIdleTurnRate * deltaTime;
			}
		}
		else
		{
			maxrate = m_dMaxTurnRate * deltaTime;		
		}
		
		// The raw difference between target and current yaw goes through MathfVec.ChangeAngleIn180
		// before its sign decides the direction of the clamp below.
		float angle = MathfVec.ChangeAngleIn180(m_dPlayerData.m_dMoveParam.destAngle - currentAngle);
		
		//计算到目标的角度
		if(angle > 0)
		{
			if(angle < maxrate)
			{
				//已经到达目标角
			}
			else
			{
				
				angle = maxrate;	
			}
		}
		else
		{
			if(angle > -maxrate)
			{
				//已经到达目标角
			}
			else
			{
				angle = -maxrate;	
			}
		}
		
		// Recorded before rotating, so GetHorseAniRotateAngle measures from the yaw this step
		// started at.
		m_dPlayerData.m_dMoveParam.lastAngle = currentAngle;
		
		Rotate(angle);		
	}		
	
	/// <summary>
	/// Makes destAngle equal the current yaw; SetRotation then rotates by zero, so any pending turn
	/// is cancelled.
	/// </summary>
	public void StopRotate()
	{
		SetRotation(transform.eulerAngles.y);
	}
	
	public bool EnableTimeRotate
	{
		get
		{
			return enableTimeRotate;	
		}
		set	
		{
			enableTimeRotate = value;	
		}
	}
	
	/// <summary>
	/// Rebuilds the rotation from yaw alone, so any pitch or roll on the transform is discarded on
	/// each call.
	/// </summary>
	private void Rotate(float angle)
	{
		transform.rotation = Quaternion.Euler(0 , angle + transform.eulerAngles.y,0);	
	}
	
	//接受外界的移动指令
	public void Translate(Vector3 velocity)
	{
		// Velocity is stored first so IsMoving and the gait choosers see the same value used for
		// the move. Example: 3 m/s with a 0.02 s tick moves 0.06 m, with no nav-mesh correction.
		SetCurrentVelocity(velocity);		
		transform.position += velocity * GameCtrlData.updateTime;		
	}
	
	/// <summary>
	/// Velocities at or below 0.1 m/s (compared as squares against 0.01) leave destAngle alone, so
	/// the body does not swing while nearly stopped. With the run-back tag set the target is the
	/// reverse of the velocity, so the character faces away from its motion while walking backward.
	/// </summary>
	public void SetCurrentRotation(Vector3 velocity)
	{
		float velsqr = velocity.sqrMagnitude;
		if(velsqr > idleSpeed*idleSpeed)
		{		
			//处理动画
			if(tagRunBack)
			{	
				m_dPlayerData.m_dMoveParam.SetDestRotation(-velocity , this);		
			}
			else
			{
				m_dPlayerData.m_dMoveParam.SetDestRotation(velocity , this);
			}				
		}
	}
	
	public bool GetNavMeshEnable()
	{
		if(navMeshAgent != null)
		{
			return navMeshAgent.enabled;	
		}
		return false;
	}
		
	/// <summary>
	/// The nav helpers do nothing when no NavMeshAgent was found, and GetNavMeshEnable reports
	/// false in that case.
	/// </summary>
	public void SetNavMesEnable(bool enable)
	{
		if(navMeshAgent != null)
		{
			navMeshAgent.enabled = enable;	
		}
	}
	
	public void SetNavMesSpeed(float speed)
	{		
		if(navMeshAgent != null)
		{
			navMeshAgent.speed = speed;	
		}				
	}
	
	/// <summary>
	/// destPos is stored only when an agent exists, and IsArriveXZ later measures arrival against
	/// that stored point.
	/// </summary>
	public void SetNavMesDestination(Vector3 destination)
	{
		if(navMeshAgent != null)
		{
			m_dPlayerData.m_dMoveParam.destPos = destination;
			navMeshAgent.SetDestination(destination);	
		}			
	}	
	
	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;	
	}
	
	public Vector3 GetPosition()
	{
		return transform.position;	
	}
	
	public Quaternion GetRotation()
	{
		return transform.rotation;	
	}
	
	/// <summary>
	/// Keeps two copies in step: the move parameters, read by IsMoving, GetCurrentVelocity and
	/// JudgeRunBackFront, and the steering's own velocity.
	/// </summary>
	public void SetCurrentVelocity(Vector3 velocity)
	{		
		m_dPlayerData.m_dMoveParam.currentVelocity = velocity;	
		m_dPlayerData.steering.SetCurrentVelocity(velocity);	
	}
	
	/// <summary>
	/// Integrates one tick of velocity and then lets MathfVec.SampleNavMesh adjust the point
	/// against the agent's walkable mask, so it needs a NavMeshAgent. It moves the body but does
	/// not store the velocity, unlike Translate.
	/// </summary>
	public void TranslateWithSamplePos(Vector3 velocity)
	{
		Vector3 pos = velocity * GameCtrlData.updateTime + GetPosition();
		
		//采样位置
		MathfVec.SampleNavMesh(ref pos , navMeshAgent.walkableMask);
		
		SetPosition(pos);			
	}
	
	public Vector3 GetCurrentVelocity()
	{
		return m_dPlayerData.m_dMoveParam.currentVelocity;	
	}	
	
	//animation
	public void PlayRun(float speed,AnimationType animationType)
	{	
		// Playback speed is clamped to a magnitude between 0.8 and 1.1 with its sign kept.
		// Example: walking at 1 m/s gives 1 / 1.7 ≈ 0.59, which becomes 0.8; zero counts as
		// forward and also becomes 0.8. If the clip is already current on either layer, only its
		// speed changes. Otherwise it fades in over 0.2 s.
		if(speed >= 0)
		{
			speed = Mathf.Clamp(speed,0.8f,1.1f);
		}
		else
		{
			speed = Mathf.Clamp(speed,-1.1f,-0.8f);	
		}
		
		
		AnimationType play1 = animationCtrl.GetCurrentAnimationType();
		
		AnimationType play2 = animationCtrl.GetCurrentAnimationTypeLayer1();
		
		//已经在播当前动作了，设置速度如果相同，则不用调用重新设置吧
		if(play1 != animationType && play2 != animationType)
		{
			// The new clip is started at the normalized time of the clip it replaces on the base
			// layer, so a switch such as walk to run keeps the same point in the cycle.
			float normalize = animationCtrl.GetCurrentAnimationNormalizedTime(play1);
			//不是当前动作，播放动画，而且把timeNopremalize设置成跟当前的normalize相同。
			animationCtrl.PlayAnimation(speed,0.2f, animationType ,true );
			animationCtrl.SetCurrentAnimationNormalizedTime(animationType,normalize);				
		}
		else
		{
			animationCtrl.SetCurrentAnimationSpeed(animationType,speed);
		}	
		
	}
	
	/// <summary>
	/// Runs a small gait state machine keyed on currentRunType, picking idle, walk or run and the
	/// back variants from tagRunBack. Run states drop to walk only below walkSpeed_human, while
	/// other states rise to run at runspeed_human. Example at 2.8 m/s: from Idle it walks at 2.8 /
	/// 1.7 ≈ 1.65, clamped to 1.1, but from RunFront it keeps running at 2.8 / 3.75 ≈ 0.75, clamped
	/// to 0.8.
	/// </summary>
	private void PlayHumanRunAnimationWithVel(Vector3 Velocity)
	{
		AnimationType animationType = AnimationType.Idle_01;
		
		//0.walkAnimation 1.8m/s 1speed
		//1.runAnimation 3.75m/s 1.5speed
		//2.run speed 3 m/s
		
		
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		// Null is the starting run type; it behaves like Idle except that it also plays the idle
		// clip when entering idle.
		case RunType.Null:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;
				PlayRun(1 , animationType);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;
			}
			else if(vel < runspeed_human)
			{
				if(tagRunBack)
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk_back);
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkBack;		
				}
				else
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;			
				}		
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run_b );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunBack;		
				}
				else
				{
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);	
					
					//修正拿着枪的时候, 跑动播放hold_gun
					if(isHoldingGunIdle)
					{
						// The holding-gun overlay is started after the base run clip so it can
						// copy that clip's normalized time.
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}	
			}		
			break;
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;				
				PlayRun(1 , animationType);
			}
			else if(vel < runspeed_human)
			{
				if(tagRunBack)
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk_back);		
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkBack;
				}
				else
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;
				}		
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run_b );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunBack;	
				}
				else
				{
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);	
				
					//修正持枪跑的时候
					if(isHoldingGunIdle)
					{
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}
			}	
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;				
				PlayRun(1 , animationType);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;	
			}
			else if(vel < runspeed_human)
			{
				if(tagRunBack)
				{
					
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk_back);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkBack;	
				}
				else
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);		
				}						
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run_b );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunBack;
				}
				else
				{
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);	
					
					//修正持枪跑的时候
					if(isHoldingGunIdle)
					{
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}	
			}	
			break;
		case RunType.WalkBack:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;				
				PlayRun(1 , animationType);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;
			}
			else if(vel < runspeed_human)
			{
				if(tagRunBack)
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk_back);					
				}
				else
				{		
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;			
				}			
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run_b );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunBack;
				}
				else
				{
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);		
					
					//修正持枪跑的时候
					if(isHoldingGunIdle)
					{
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}		
			}	
			break;		
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;				
				PlayRun(1 , animationType);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;
			}
			else if(vel < walkSpeed_human)
			{
				if(tagRunBack)
				{
					PlayRun(vel / walkAniSpeed_human ,  AnimationType.walk_back );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkBack;	
				}
				else
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;	
					
					//处理拿着枪的时候后退，需要把手放回来
					RecoverHoldingLongGunWalk(vel / walkAniSpeed_human);
				}	
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run_b );
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunBack;		
				}
				else
				{
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);		
					
					//修正持枪跑的时候
					if(isHoldingGunIdle)
					{
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}
			}	
			break;
		case RunType.RunBack:
			if(vel < idleSpeed)
			{
				animationType = AnimationType.Idle_01;				
				PlayRun(1 , animationType);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;
			}
			else if(vel < walkSpeed_human)
			{
				if(tagRunBack)
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk_back);	
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkBack;	
				}
				else
				{
					PlayRun(vel / walkAniSpeed_human , AnimationType.walk);		
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;	
				}		
			}
			else
			{
				if(tagRunBack)
				{
					PlayRun(vel / runAniSpeed_human , AnimationType.run_b);	
				}
				else
				{
					m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;
					PlayRun(vel / runAniSpeed_human  , AnimationType.run);		
									
					//修正持枪跑的时候
					if(isHoldingGunIdle)
					{
						PlayHoldingLongGunRun(vel / runAniSpeed_human);
					}
				}
			}		
			break;
		}	
	}
	
	/// <summary>
	/// Chooses a gun-holding run clip for the second layer: run_r for the two long guns and run_h
	/// for the pistol types. Any other gun type, including Knife, plays nothing. The rate is
	/// clamped like PlayRun's, and a newly started overlay copies the base layer's normalized time
	/// so both cycles line up.
	/// </summary>
	private void PlayHoldingLongGunRun(float speed)
	{
		AnimationType type = AnimationType.Null;
			
		if(isHoldingGunIdle)
		{
			switch(currentGunType)
			{
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				type = AnimationType.run_r;
				break;
			case GunType.RightGun:
			case GunType.DoubleGun:
				type = AnimationType.run_h;
				break;
			}
			
			if(type != AnimationType.Null)
			{			
				if(speed >= 0)
				{
					speed = Mathf.Clamp(speed,0.8f,1.1f);
				}
				else
				{
					speed = Mathf.Clamp(speed,-1.1f,-0.8f);	
				}
	
				// When the overlay is already the current second-layer clip, only its speed is
				// updated, which avoids restarting the cross-fade each tick.
				if(animationCtrl.GetCurrentAnimationTypeLayer1() != type)
				{
					animationCtrl.PlayAnimation(speed,0.3f , type , 0,true );							
					animationCtrl.SetCurrentAnimationNormalizedTime(type,animationCtrl.GetCurrentAnimationNormalizedTime(animationCtrl.GetCurrentAnimationType()));	
				}
				else
				{
					animationCtrl.SetCurrentAnimationSpeed(type,speed);
				}
			}
		}
	}
	
	/// <summary>
	/// Used when a forward run slows to a walk while holding a gun. It puts the gun-holding idle
	/// clip back on the second layer, rifeIdle_01 for long guns and the transition idle for
	/// pistols, starting from normalized time 0 with a 0.3 s fade. Its speed clamp is wider, 0.8 to
	/// 1.4.
	/// </summary>
	private void RecoverHoldingLongGunWalk(float speed)
	{
		if(isHoldingGunIdle)
		{
			AnimationType type = AnimationType.Null;
			float trans = 0.3f;
			float normalize = 0f;
			switch(currentGunType)
			{
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				type = AnimationType.rifeIdle_01;
				break;
			case GunType.DoubleGun:
				type = AnimationType.bothHandsIdle_01_ForTransition;
				break;
			case GunType.RightGun:
				type = AnimationType.bothHandsIdle_01_ForTransition;
				break;
			}
			
			if(type != AnimationType.Null)
			{			
				if(speed >= 0)
				{
					speed = Mathf.Clamp(speed,0.8f,1.4f);
				}
				else
				{
					speed = Mathf.Clamp(speed,-1.4f,-0.8f);	
				}
	
				if(animationCtrl.GetCurrentAnimationTypeLayer1() != type)
				{
					animationCtrl.PlayAnimation(speed,trans , type , normalize,true );	
				}
				else
				{
					animationCtrl.SetCurrentAnimationSpeed(type,speed);
				}
			}
		}
	}
	
	/// <summary>
	/// Animates a horse and its rider together. The horse plays the _horse clips on itself and the
	/// rider, when given, plays the matching rider clips at the same rate. Gait sounds are handled
	/// only when the rider is GameCtrl's own player, and a gait change stops the previous loop
	/// before starting the next. The thresholds are the same from every state. Example: 2 m/s walks
	/// at 2 / 3 ≈ 0.67, clamped to 0.8.
	/// </summary>
	private void PlayHorseRunAnimationWithVel(Vector3 Velocity , Player player)
	{
		//horse
		//1. walk < 4 m/s  walkAnimation 3 speed  walkNormalizeTime:0.323
		//2. run    < 13 m/s runAnimation 6 speed  runNormalizeTime:0.264
		//3. rush   > 13 runAnimation 10 speed  rushNormalizeTime:0.213
		
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		case RunType.Null:
			if(vel < idleSpeed)
			{
				PlayRun(1,  AnimationType.horseRideIdle01_horse);
				if(player != null)
				{
					player.PlayRun(1 , AnimationType.horseRideIdle01);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < walkSpeed_horse)
			{
				PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk_horse);	
				if(player != null)
				{
					// Only the locally controlled rider triggers gait sounds, so other riders on
					// horses stay silent.
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_go , 1f);
					}
					player.PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else if(vel < runspeed_horse)
			{
				PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun_horse);	
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_run , 1f);
					}
										
					player.PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;			
			}
			else 
			{
				PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush_horse);	
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_rush , 1f);
					}
					player.PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RushFront;					
			}			
			break;
		// Staying idle below idleSpeed does nothing at all, so the idle clips are not replayed
		// every tick.
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				
			}
			else if(vel < walkSpeed_horse)
			{
				PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk_horse);	
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_go , 1f);
					}
					player.PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else if(vel < runspeed_horse)
			{
				PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun_horse);	
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_run , 1f);
					}
					player.PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;			
			}
			else 
			{
				PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush_horse);	
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_rush , 1f);
					}
					player.PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RushFront;					
			}							
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				PlayRun(1 , AnimationType.horseRideIdle01_horse);	
				
				if(player != null)
				{					
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_go);
					}
					
					player.PlayRun(1 , AnimationType.horseRideIdle01);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < walkSpeed_horse)
			{
				PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk_horse);		
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_go , 1f);
					}
					player.PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk);	
				}
			}
			else if(vel < runspeed_horse)
			{
				PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun_horse);
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_go);
						AudioController.GetInstance().PlaySound(AudioName.horse_run , 1f);
					}
					player.PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun);		
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
			}
			else 
			{
				PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_run);
					}
					AudioController.GetInstance().PlaySound(AudioName.horse_rush , 1f);
					player.PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RushFront;					
			}				
			break;
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				PlayRun(1 , AnimationType.horseRideIdle01_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_run);
					}
					player.PlayRun(1 , AnimationType.horseRideIdle01);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < walkSpeed_horse)
			{
				PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk_horse);		
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_run);
						AudioController.GetInstance().PlaySound(AudioName.horse_go , 1f);
					}
					player.PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else if(vel < runspeed_horse)
			{
				PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun_horse);
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_run , 1f);
					}
					player.PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun);	
				}
			}
			else 
			{
				PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_run);
						AudioController.GetInstance().PlaySound(AudioName.horse_rush , 1f);
					}
					
					player.PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RushFront;						
			}
			break;		
		case RunType.RushFront:
			if(vel < idleSpeed)
			{
				PlayRun(1 , AnimationType.horseRideIdle01_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_rush);
					}
					player.PlayRun(1 , AnimationType.horseRideIdle01);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < walkSpeed_horse)
			{
				PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_rush);
						AudioController.GetInstance().PlaySound(AudioName.horse_go , 1f);
					}
					player.PlayRun(vel / walkAniSpeed_horse , AnimationType.horseWalk);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;						
			}
			else if(vel < runspeed_horse)
			{
				PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun_horse);
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().StopSound(AudioName.horse_rush);
						AudioController.GetInstance().PlaySound(AudioName.horse_run , 1f);
					}
					player.PlayRun(vel / runAniSpeed_horse , AnimationType.horseRun);	
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;							
			}	
			else 
			{
				PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush_horse);	
				
				if(player != null)
				{
					if(player == GameCtrl.GetInstance().myPlayer)
					{
						AudioController.GetInstance().PlaySound(AudioName.horse_rush , 1f);
					}
					
					player.PlayRun(vel / rushAniSpeed_horse , AnimationType.horseRush);	
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Zombie gaits always play at speed 1, with velocity only choosing the clip. When the AI data
	/// marks the zombie as crawling, both the walk and run bands use the crawl clip and idle uses
	/// crawlIdle. The crawl flag is re-read each call, so it can change mid-move.
	/// </summary>
	private void PlayZombiesRunAnimationWithVel(Vector3 Velocity)
	{
		//  zombies
		//  1. run <1.2 walk  walkAnimation 1 speed
		//  2. run >1.2 run  runAnimation 1 speed
		
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		case RunType.Null:
			if(vel < idleSpeed)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawlIdle);
				}
				else
				{
					PlayRun(1.0f , AnimationType.idle01);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_zombies)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.walk);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.run);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;				
			}			
			break;
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				
			}
			else if(vel < idle2RunSpeed_zombies)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.walk);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.run);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;	
			}							
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawlIdle);
				}
				else
				{
					PlayRun(1.0f , AnimationType.idle01);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_zombies)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.walk);
				}
			}
			else
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.run);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
			}				
			break;
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawlIdle);
				}
				else
				{
					PlayRun(1.0f , AnimationType.idle01);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_zombies)
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.walk);
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
				{
					PlayRun(1.0f , AnimationType.crawl);
				}
				else
				{
					PlayRun(1.0f , AnimationType.run);
				}
			}							
			break;
		}
	}	
	
	/// <summary>
	/// Same shape as the zombie chooser without crawling: idle01 below 0.1 m/s, walk below 1.2, run
	/// above, each at speed 1.
	/// </summary>
	private void PlayOgreAnimationWithVel(Vector3 Velocity)
	{
		//  ogre 
		//  1. run <1.2 walk  walkAnimation 1 speed
		//  2. run >1.2 run  runAnimation 1 speed
		
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		case RunType.Null:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_ogre)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;				
			}			
			break;
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				
			}
			else if(vel < idle2RunSpeed_ogre)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;	
			}							
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_ogre)
			{
				PlayRun(1.0f , AnimationType.walk);
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
			}				
			break;
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_ogre)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
			}							
			break;
		}
	}	
	
	/// <summary>
	/// Shared by all the four-legged models sent here by PlayRunAnimationWithVel, and all of them
	/// use idle2RunSpeed_Cheetah (2 m/s) as the walk-to-run threshold.
	/// </summary>
	private void PlayAnimalRunAnimationWithVel(Vector3 Velocity)
	{
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		case RunType.Null:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Cheetah)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;				
			}			
			break;
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				
			}
			else if(vel < idle2RunSpeed_Cheetah)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;	
			}							
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Cheetah)
			{
				PlayRun(1.0f , AnimationType.walk);
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
			}				
			break;
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				PlayRun(1.0f , AnimationType.idle01);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Cheetah)
			{
				PlayRun(1.0f , AnimationType.walk);
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				PlayRun(1.0f , AnimationType.run);
			}							
			break;
		}
	}	
	
	/// <summary>
	/// Picks the clip set from the AI animalType: Pro01, Pro02, or either Bid type. Another
	/// animalType plays no clip, although currentRunType still advances.
	/// </summary>
	private void PlayLadyRunAnimationWithVel(Vector3 Velocity)
	{
		float vel = Velocity.magnitude;
		switch(m_dPlayerData.m_dMoveParam.currentRunType)
		{
		case RunType.Null:
			if(vel < idleSpeed)
			{
				// Bid01 and Bid02 share one set of clips.
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.idle01_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.idle01_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.idle01_bid);
					break;
				}
				
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Lady)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.walk_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.walk_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.walk_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;				
			}
			else
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.run_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.run_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.run_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;				
			}			
			break;
		case RunType.Idle:
			if(vel < idleSpeed)
			{
				
			}
			else if(vel < idle2RunSpeed_Lady)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.walk_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.walk_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.walk_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.run_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.run_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.run_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;	
			}							
			break;
		case RunType.WalkFront:
			if(vel < idleSpeed)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.idle01_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.idle01_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.idle01_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Lady)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.walk_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.walk_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.walk_bid);
					break;
				}
			}
			else
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.run_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.run_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.run_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.RunFront;					
			}				
			break;
		case RunType.RunFront:
			if(vel < idleSpeed)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.idle01_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.idle01_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.idle01_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.Idle;						
			}
			else if(vel < idle2RunSpeed_Lady)
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.walk_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.walk_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.walk_bid);
					break;
				}
				m_dPlayerData.m_dMoveParam.currentRunType = RunType.WalkFront;					
			}
			else
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Pro01:
					PlayRun(1.0f , AnimationType.run_pro01);
					break;
				case AnimalType.Pro02:
					PlayRun(1.0f , AnimationType.run_pro02);
					break;
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					PlayRun(1.0f , AnimationType.run_bid);
					break;
				}
			}							
			break;
		}
	}	
	
	/// <summary>
	/// Dispatches on the model type held by m_player. The player argument is only used for horses,
	/// where it is the rider. Model types not listed, such as Eagle, get no gait animation here.
	/// </summary>
	public void PlayRunAnimationWithVel(Vector3 Velocity , Player player)
	{		
		//horse
		//0. idle  idle animation
		//1. walk < 4 m/s
		//2. run   < 13 m/s
		//3. rush   > 13
		
		//human
		//0. idle
		//1. walk 2.5 m/s
		//2. run less than 3 m/s
		
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Lady:
				{
					PlayLadyRunAnimationWithVel(Velocity);
					break;
				}			
			case ModelBonesType.Horse:
				{
					PlayHorseRunAnimationWithVel(Velocity , player);
					break;
				}
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
				{
					PlayHumanRunAnimationWithVel(Velocity);
					break;					      
				}
			case ModelBonesType.Zombies:
				{
					PlayZombiesRunAnimationWithVel(Velocity);
					break;
				}
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				{
					PlayOgreAnimationWithVel(Velocity);
					break;
				}
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:		
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Fox:
				{
					PlayAnimalRunAnimationWithVel(Velocity);
					break;
				}	
		}
	}	
	
	public bool IsArriveXZ()
	{
		return IsArriveXZ (0.15f);
	}
	/// <summary>
	/// Arrival test on the ground plane only. Example: destPos (1, 5, 1) and position (1.1, 0, 1.1)
	/// differ by 0.1 on x and z, so the squared distance is 0.02, which is within 0.15² = 0.0225,
	/// and the height gap is ignored.
	/// </summary>
	public bool IsArriveXZ(float length)
	{
		Vector3 destPos = m_dPlayerData.m_dMoveParam.destPos;
		destPos.y = 0;
		Vector3 pos = GetPosition();
		pos.y = 0;
		return (destPos-pos).sqrMagnitude <= length * length;	
	}
	
	/// <summary>
	/// True above 0.1 m/s, the same threshold the gait choosers use for idle.
	/// </summary>
	public bool IsMoving()
	{		
		return GetCurrentVelocity().sqrMagnitude > idleSpeed * idleSpeed;
	}
	
	public bool IsActive()
	{
		return gameObject.active;
	}
	
	/// <summary>
	/// Animation state is stored before the hierarchy is switched off and restored after it is
	/// switched on again. For an enemy moving by nav agent, the stored destination is sent again
	/// after reactivation. Deactivating also hides the health bar keyed by Neck, and the mini-map
	/// enemy marker keyed by Root follows the active flag both ways.
	/// </summary>
	public void SetActive(bool active)
	{		
		if(!active && animationCtrl != null)
		{
			animationCtrl.StoreAnimationState();	
		}
		
		gameObject.SetActiveRecursively(active);

		if(active && navMeshAgent != null && currentMoveType == CommonMoveStates.MoveType.NavAgentMove)
		{
			//修复敌人重新出现的时候跑blender问题
			navMeshAgent.SetDestination(m_dPlayerData.m_dMoveParam.destPos);
		}	
		
		if(active && animationCtrl != null)
		{
			animationCtrl.RecoverAnimation();	
		}
		
		//修复后台导致血条出不来问题
		if(!active)
		{
			UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBloodEnable(Neck , false);
		}
		
		//小地图生物标志位
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.SetHintsActive(MiniMapHintsType.EnemyPos , Root , active);
	}
	
	/// <summary>
	/// Only one shadow mechanism is switched, depending on the realtime-shadow setting; the other
	/// is left as it is.
	/// </summary>
	public void SetShadowEnable(bool enable)
	{
		if(GameSystemSetting.ShouldShowRealtimeShadow())
		{
			if(shadowTest != null)
			{
				shadowTest.enabled = enable;	
			}
		}
		else
		{
			if(Shadow != null)
			{
				Shadow.SetActiveRecursively(enable);	
			}
		}
	}
	
	/// <summary>
	/// Compares the camera's flattened forward with the flattened velocity. Above 100 degrees the
	/// character counts as moving backward, below 80 as forward, and in between the last decision
	/// is kept, so a path near the 90 degree line does not flip clips every tick. Because MyUpdate
	/// clears tagRunBack, this must be called again each tick.
	/// </summary>
	public void JudgeRunBackFront()
	{
		Vector3 myfoward = GameCtrl.GetInstance().cameraCtrl.transform.forward;
		myfoward.y = 0;
		Vector3 velocity = GetCurrentVelocity();
		velocity.y = 0;
		
		float angle = Vector3.Angle(myfoward , velocity);
		//全部都用背对前判断
		if(angle > 100)
		{
			SetRunBackTag(true);	
		}
		else if(angle < 80)
		{
			SetRunBackTag(false);	
		}
		else
		{
			SetRunBackTag(tagRunBackNotClear);
		}
		
	}
	
	/// <summary>
	/// The sign of the vertical part of heading × offset says which side the point is on. In
	/// Unity's left-handed axes, heading (0,0,1) crossed with offset (1,0,0) gives (0,1,0), whose
	/// dot with up is 1, so a point to the right returns true.
	/// </summary>
	public bool IsStandingOnYourRight(Vector3 pos)
	{
		Vector3 deltaPos1 = Heading(); 
		Vector3 deltaPos2 = pos - GetPosition();
		deltaPos2.y = 0;
		return Vector3.Dot(Vector3.up , Vector3.Cross(deltaPos1 , deltaPos2)) > 0;
	}
		
	public void HideAllGun()
	{
		if(gunR != null)
		{
			gunR.SetActiveRecursively(false);
		}
		if(gunL != null)
		{
			gunL.SetActiveRecursively(false);	
		}
		if(gunM != null)
		{
			gunM.SetActiveRecursively(false);
		}
	}
	
	public void ShowAllGun()
	{
		if(gunR != null)
		{
			gunR.SetActiveRecursively(true);
		}
		if(gunL != null)
		{
			gunL.SetActiveRecursively(true);	
		}
		if(gunM != null)
		{
			gunM.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Disables the head, body and movement colliders; DisableMoveCollider below touches only the
	/// movement one.
	/// </summary>
	public void DisableAllCollider()
	{
		if(headBoxCollider != null)
		{
			headBoxCollider.enabled = false;	
		}
		if(bodyBoxCollider != null)
		{
			bodyBoxCollider.enabled = false;
		}
		if(MoveCollider != null)
		{
			MoveCollider.enabled = false;
		}
	}
	
	public void EnableAllCollider()
	{
		if(headBoxCollider != null)
		{
			headBoxCollider.enabled = true;	
		}
		if(bodyBoxCollider != null)
		{
			bodyBoxCollider.enabled = true;
		}
		if(MoveCollider != null)
		{
			MoveCollider.enabled = true;
		}
	}
	
	public void DisableMoveCollider()
	{
		if(MoveCollider != null)
		{
			MoveCollider.enabled = false;
		}
	}
	
	public void EnableMoveCollider()
	{
		if(MoveCollider != null)
		{
			MoveCollider.enabled = true;
		}
	}
		
	/// <summary>
	/// All bullet methods use the local player's current gun id from MyPlayerLoader, whichever
	/// Player instance they are called on. True when the reserve for that gun's bullet type is
	/// above zero and the clip holds at least one round.
	/// </summary>
	public bool HasBulletsClip()
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
		
		return HasBulletsGunType() && (GunLoader.GetGunRealtimeData(gunId).bulletsNum > 0); 
	}
	
	/// <summary>
	/// Full means the clip count has reached bullet_num from the owned gun's level data.
	/// </summary>
	public bool IsBulletsClipFull()
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
			
		return GunLoader.GetGunRealtimeData(gunId).bulletsNum >= GunLoader.GetOwnedGunLevelData(gunId).bullet_num;
	}
	
	public bool HasBulletsGunType()
	{
		return GetCurrentGunTypeBullets() > 0;
	}
	
	/// <summary>
	/// Reads the saved reserve for the bullet type of the current gun (rifle, shotgun or pistol);
	/// an unrecognized type gives 0.
	/// </summary>
	public int GetCurrentGunTypeBullets()
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
		
		GunOriData gunlevelData =  GunLoader.GetOwnedGunLevelData(gunId);							
		int bullet = 0;
		switch((BulletType)BulletLoader.GetBulletOriData(gunlevelData.bullet_ID).bullet_type)
		{
			case BulletType.Rilfe:
				bullet = GameDataSave.ReadRilfeBullet();
				break;
			case BulletType.Shotgun:
				bullet = GameDataSave.ReadShotgunBullet();
				break;
			case BulletType.Pistol:
				bullet = GameDataSave.ReadPistolBullet();
				break;	
		}
		
		return bullet;
	}
	
	/// <summary>
	/// The reserve read here includes the rounds already in the clip, since SubBullets removes
	/// fired rounds from both. A reload is therefore possible only when the clip is not full and
	/// the reserve exceeds the clip. Example: reserve 20, clip 2, capacity 6 allows it; reserve 2,
	/// clip 2 does not.
	/// </summary>
	public bool CanReloadBullets()
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
		return !IsBulletsClipFull() && GetCurrentGunTypeBullets() > GunLoader.GetGunRealtimeData(gunId).bulletsNum;
	}
	
	/// <summary>
	/// Tops up the clip from the saved reserve, then lets UpdateBullets clamp and refresh the UI.
	/// Returns early, without refreshing, when the clip is already full.
	/// </summary>
	public void ReloadBullets()
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
		
		GunOriData gunlevelData =  GunLoader.GetOwnedGunLevelData(gunId);							
		GunRealtimeData gunRealData = GunLoader.GetGunRealtimeData(gunId);
		
		int bullet = 0;
		switch((BulletType)BulletLoader.GetBulletOriData(gunlevelData.bullet_ID).bullet_type)
		{
			case BulletType.Rilfe:
				bullet = GameDataSave.ReadRilfeBullet();
				break;
			case BulletType.Shotgun:
				bullet = GameDataSave.ReadShotgunBullet();
				break;
			case BulletType.Pistol:
				bullet = GameDataSave.ReadPistolBullet();
				break;
			
		}
		
		//装满
		if(gunRealData.bulletsNum >= gunlevelData.bullet_num)
		{
			return;	
		}
		
		// Example: capacity 6, clip 2, reserve 20 gives Min(20, 4) = 4, so the clip becomes 6.
		// With a reserve of 3 it adds 3 and the clip becomes 5, which UpdateBullets then clamps
		// back to the reserve of 3.
		int getBullets = Mathf.Max(0,Mathf.Min(bullet , gunlevelData.bullet_num - gunRealData.bulletsNum));
		
		gunRealData.bulletsNum += getBullets;
		
		UpdateBullets();
	}
	
	/// <summary>
	/// Removes fired rounds from both the saved reserve for the gun's bullet type and the clip,
	/// flooring each at 0, then refreshes through UpdateBullets.
	/// </summary>
	public void SubBullets(int num)
	{
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
	
		GunOriData gunlevelData =  GunLoader.GetOwnedGunLevelData(gunId);							
		GunRealtimeData gunRealData = GunLoader.GetGunRealtimeData(gunId);
		
		// The request is capped at the clip, so asking for 5 with 2 in the clip removes 2 from
		// each count.
		num = Mathf.Min(gunRealData.bulletsNum , num);
		
		int bullet = 0;
		switch((BulletType)BulletLoader.GetBulletOriData(gunlevelData.bullet_ID).bullet_type)
		{
			case BulletType.Rilfe:
				bullet = GameDataSave.ReadRilfeBullet();
				GameDataSave.RilfeBullet = Mathf.Max(bullet - num , 0);
				break;
			case BulletType.Shotgun:
				bullet = GameDataSave.ReadShotgunBullet();
				GameDataSave.ShotgunBullet = Mathf.Max(bullet - num , 0);
				break;
			case BulletType.Pistol:
				bullet = GameDataSave.ReadPistolBullet();
				GameDataSave.PistolBullet = Mathf.Max(bullet - num , 0);
				break;
			
		}
		
		gunRealData.bulletsNum = Mathf.Max(gunRealData.bulletsNum - num , 0);
		
		UpdateBullets();
	}
	
	/// <summary>
	/// Re-reads the reserve and clip and pushes them to the playing UI, then refreshes the buy hint
	/// and the shoot and reload buttons.
	/// </summary>
	public void UpdateBullets()
	{				
		int gunId = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
	
		GunOriData gunlevelData =  GunLoader.GetOwnedGunLevelData(gunId);							
		GunRealtimeData gunRealData = GunLoader.GetGunRealtimeData(gunId);
		
		int bullet = 0;
		switch((BulletType)BulletLoader.GetBulletOriData(gunlevelData.bullet_ID).bullet_type)
		{
			case BulletType.Rilfe:
				bullet = GameDataSave.ReadRilfeBullet();
				break;
			case BulletType.Shotgun:
				bullet = GameDataSave.ReadShotgunBullet();
				break;
			case BulletType.Pistol:
				bullet = GameDataSave.ReadPistolBullet();
				break;
			
		}
		
		// The clip is never shown larger than the reserve. Example: reserve 10, clip 6 shows 6
		// loaded and 10 - 6 = 4 spare; reserve 3 with clip 5 first clamps the clip to 3 and shows
		// 0 spare.
		int currentBullet = 0;
		//习惯性bug记录
		if(gunRealData.bulletsNum > bullet)
		{
			gunRealData.bulletsNum = bullet;
		}
		currentBullet = gunRealData.bulletsNum;
		
		gunRealData.bulletsNum = currentBullet;
				
		UI_Manage.GetInstance().uiPlayingUICreator.UpdateGunBullets(currentBullet , bullet - currentBullet);
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBuyBulletHints(gunId);
		UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
	}

	//==================
	//玩家持枪动作
	//==================
	public void SetCurrentGunType(GunType gunType)
	{
		//如果当前有刀的话，就是刀
		if(currentGunType != GunType.Knife)
		{
			currentGunType = gunType;
		}
		
		// lastGunType is updated for any firearm even while the knife is current, so a later
		// EnableGun restores the most recently requested firearm.
		switch(gunType)
		{
		case GunType.RightGun:
		case GunType.DoubleGun:
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			lastGunType = gunType;
			break;
		}
	}
	
	public GunType GetCurrentGunType()
	{
		return currentGunType;
	}
		
	/// <summary>
	/// Puts the guns for lastGunType on the body: a pistol on the right foot, two pistols on both
	/// feet, long guns on the back. The mount part becomes Foot whatever lastGunType is.
	/// </summary>
	public void MountGunToFoot()
	{
		//根据枪的类型挂上
		switch(lastGunType)
		{
		case GunType.RightGun:
			SetGunMount(GunMountPos.RightFoot);
			break;
		case GunType.DoubleGun:
			SetGunMount(GunMountPos.DoubleFoots);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			SetGunMount(GunMountPos.MiddleBack);
			break;
		}
		
		// Set even when lastGunType matched no case and nothing was moved.
		currentGunMountPart = GunMountPart.Foot;
	}
	
	public void MountGunToHands()
	{
		//根据枪的类型挂上
		switch(lastGunType)
		{
		case GunType.RightGun:
			SetGunMount(GunMountPos.RightHand);
			break;
		case GunType.DoubleGun:
			SetGunMount(GunMountPos.DoubleHands);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			SetGunMount(GunMountPos.MiddleFront);
			break;
		}
		
		currentGunMountPart = GunMountPart.Hand;
	}
	
	/// <summary>
	/// Zeroing the local position and rotation after reparenting snaps the knife onto the mount
	/// bone's own pose.
	/// </summary>
	public void MountKnifeToRightHand()
	{
		if(knife != null)
		{
			knife.transform.parent = knifeHand;
			knife.transform.localPosition = Vector3.zero;
			knife.transform.localRotation = Quaternion.identity;
		}
	}
	
	/// <summary>
	/// Each case reparents the chosen gun objects to their bones and zeroes their local pose. The
	/// double cases move gunL and gunR independently, so a missing one is simply skipped.
	/// </summary>
	public void SetGunMount(GunMountPos mount)
	{
		switch(mount)
		{
		case GunMountPos.RightFoot:
			if(gunR != null)
			{
				gunR.transform.parent = gunRightFoot;
				gunR.transform.localPosition = Vector3.zero;
				gunR.transform.localRotation = Quaternion.identity;
			}
			break;
		case GunMountPos.RightHand:
			if(gunR != null)
			{
				gunR.transform.parent = gunRightHand;
				gunR.transform.localPosition = Vector3.zero;
				gunR.transform.localRotation = Quaternion.identity;
			}
			break;
		case GunMountPos.DoubleFoots:
			if(gunL != null)
			{
				gunL.transform.parent = gunLeftFoot;
				gunL.transform.localPosition = Vector3.zero;
				gunL.transform.localRotation = Quaternion.identity;
			}
			if(gunR != null)
			{
				gunR.transform.parent = gunRightFoot;
				gunR.transform.localPosition = Vector3.zero;
				gunR.transform.localRotation = Quaternion.identity;
			}
			break;
		case GunMountPos.DoubleHands:
			if(gunL != null)
			{
				gunL.transform.parent = gunLeftHand;
				gunL.transform.localPosition = Vector3.zero;
				gunL.transform.localRotation = Quaternion.identity;
			}
			if(gunR != null)
			{
				gunR.transform.parent = gunRightHand;
				gunR.transform.localPosition = Vector3.zero;
				gunR.transform.localRotation = Quaternion.identity;
			}
			break;
		case GunMountPos.MiddleBack:
			if(gunM != null)
			{
				gunM.transform.parent = gunMiddleBack;
				gunM.transform.localPosition = Vector3.zero;
				gunM.transform.localRotation = Quaternion.identity;
			}			
			break;
		case GunMountPos.MiddleFront:
			if(gunM != null)
			{
				gunM.transform.parent = gunMiddleFront;
				gunM.transform.localPosition = Vector3.zero;
				gunM.transform.localRotation = Quaternion.identity;
			}			
			break;
		}
	}
	
	public bool IsHoldingGun()
	{
		return currentGunMountPart == GunMountPart.Hand;	
	}

	public bool PlayerHasGun()
	{
		return gunL != null || gunR != null || gunM != null;	
	}
	
	/// <summary>
	/// Holsters the firearms first, which reads lastGunType rather than currentGunType, then makes
	/// Knife current and moves the knife to the right hand and shows it.
	/// </summary>
	public void EnableKnife()
	{
		MountGunToFoot();
		currentGunType = GunType.Knife;
		MountKnifeToRightHand();
		knife.SetActiveRecursively(true);
	}
	
	public void DisableKnife()
	{
		if(knife != null)
		{
			knife.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Restores lastGunType as current and hides the knife; it does not move any gun, so mounting
	/// is left to the caller.
	/// </summary>
	public void EnableGun()
	{
		currentGunType = lastGunType;
		if(knife != null)
		{
			knife.SetActiveRecursively(false);
		}
	}
	
	public bool IsEnableKnife()
	{
		return currentGunType == GunType.Knife;
	}
	
	/// <summary>
	/// Sets where the head-look controller aims and does nothing while that controller is disabled.
	/// For a small velocity it uses the camera-versus-heading angle. When moving it looks at a
	/// target chosen by GameCtrl, refreshed only when the regulator's period ends.
	/// </summary>
	public void SetPlayerHeadDirWithRock(Vector3 velocity)
	{
		if(!headLookCtrl.enabled)
		{
			return;	
		}
		
		// The ±5 degree band around HeadLookIdleMaxAngle stops flicker. Example with a maximum of
		// 60: at 70 degrees the head looks along the body, at 50 along the camera, and between 55
		// and 65 the last direction is kept.
		if(velocity.sqrMagnitude < idleSpeed)
		{
			//初始的时候朝向。
			Vector3 cameraDir = GameCtrl.GetInstance().cameraCtrl.transform.forward;
			Vector3 selfHead = Heading();
			cameraDir.y = 0;
			selfHead.y = 0;
			float angle =  Vector3.Angle(cameraDir , selfHead);
			//处理抖动问题
			if(angle > ParamData.HeadLookIdleMaxAngle + 5)
			{
				headLookCtrl.lookDirWorld = Heading();
			}
			else if(angle < ParamData.HeadLookIdleMaxAngle - 5)
			{
				headLookCtrl.lookDirWorld = GameCtrl.GetInstance().cameraCtrl.transform.forward;	
			}
		}
		else
		{				
			// Re-arming the regulator here means GetHeadLookTarget runs once per period rather
			// than once per tick.
			if(m_dRunLookTimeRegulator.IsTimeEnd())
			{
				m_dRunLookTimeRegulator.ReEnableRegulator();
				LookTarget = GameCtrl.GetInstance().GetHeadLookTarget(this);
			}		
			
			Vector3 heading = Heading();		
			
			if(LookTarget != null)
			{
				Vector3 lookDir = Vector3.zero;
				if(LookTarget.Head != null)
				{
					lookDir = LookTarget.Head.position -Head.position;
				}
				else
				{
					lookDir = LookTarget.GetPosition()-Head.position;
				}
				
				Vector3 lookDirHead = lookDir;
				lookDirHead.y = 0;
				float result = Vector3.Dot(
					lookDirHead.normalized,
					heading);
					
				// A positive dot product means the target lies in the front half-plane of the
				// body, so the head only turns toward targets ahead and otherwise looks straight
				// along the heading.
				if(result > 0.0f)
				{
					headLookCtrl.lookDirWorld = lookDir;
				}	
				else
				{
					headLookCtrl.lookDirWorld = Heading();	
				}
			}
			else
			{
				headLookCtrl.lookDirWorld = Heading();	
			}			
		}	
	}
	
	/// <summary>
	/// Builds the bending chains of the three gun-look controllers from bones set by
	/// SetPlayerBones, so the rig needs its spine, neck and arm bones. Each controller gets fresh
	/// arrays, and Init is called only after its fields are filled.
	/// </summary>
	public void InitGunLookParam()
	{
		//R
		gunLookCtrlR.rootNode = Root;
		gunLookCtrlR.LookStartBone = RUpperArm;
		gunLookCtrlR.headLookVector = new Vector3(0.7f,0,1);
		gunLookCtrlR.segments = new BendingSegment[2];
		for (int i = 0; i < 2; i++)
			gunLookCtrlR.segments[i] = new BendingSegment();
		gunLookCtrlR.segments[0].firstTransform = UpperArm;
		gunLookCtrlR.segments[0].lastTransform = Neck;
		gunLookCtrlR.segments[0].thresholdAngleDifference = 15;
		gunLookCtrlR.segments[0].bendingMultiplier = 0.6f;
		gunLookCtrlR.segments[0].maxAngleDifference = 90;
		gunLookCtrlR.segments[0].maxBendingAngle = 50;
		gunLookCtrlR.segments[0].responsiveness = 10;
		gunLookCtrlR.segments[1].firstTransform = RUpperArm;
		gunLookCtrlR.segments[1].lastTransform = RUpperArm;
		gunLookCtrlR.segments[1].thresholdAngleDifference = 0;
		gunLookCtrlR.segments[1].bendingMultiplier = 0.8f;
		gunLookCtrlR.segments[1].maxAngleDifference = 30;
		gunLookCtrlR.segments[1].maxBendingAngle = 80;
		gunLookCtrlR.segments[1].responsiveness = 100;	
		
		// Half of the bend is kept off the left upper arm while the right arm aims.
		gunLookCtrlR.nonAffectedJoints = new NonAffectedJoints[1];
		for (int i = 0; i < 1; i++)
			gunLookCtrlR.nonAffectedJoints[i] = new NonAffectedJoints();
		gunLookCtrlR.nonAffectedJoints[0].joint = LUpperArm;
		gunLookCtrlR.nonAffectedJoints[0].effect = 0.5f;
		
		gunLookCtrlR.Init();
		
		//D
		gunLookCtrlD.rootNode = Root;
		// This controller starts from the neck and bends the spine plus both arm chains from
		// clavicle to hand, with no joints held back.
		gunLookCtrlD.LookStartBone = Neck;
		gunLookCtrlD.headLookVector = new Vector3(0,0.2f,1);
		gunLookCtrlD.segments = new BendingSegment[3];
		for (int i = 0; i < 3; i++)
			gunLookCtrlD.segments[i] = new BendingSegment();
		gunLookCtrlD.segments[0].firstTransform = UpHalfBody;
		gunLookCtrlD.segments[0].lastTransform = Neck;
		gunLookCtrlD.segments[0].thresholdAngleDifference = 20;
		gunLookCtrlD.segments[0].bendingMultiplier = 1;
		gunLookCtrlD.segments[0].maxAngleDifference = 40;
		gunLookCtrlD.segments[0].maxBendingAngle = 60;
		gunLookCtrlD.segments[0].responsiveness = 10;
		gunLookCtrlD.segments[1].firstTransform = RUpper;
		gunLookCtrlD.segments[1].lastTransform = RHand;
		gunLookCtrlD.segments[1].thresholdAngleDifference = 0;
		gunLookCtrlD.segments[1].bendingMultiplier = 0.8f;
		gunLookCtrlD.segments[1].maxAngleDifference = 30;
		gunLookCtrlD.segments[1].maxBendingAngle = 80;
		gunLookCtrlD.segments[1].responsiveness = 100;
		gunLookCtrlD.segments[2].firstTransform = LUpper;
		gunLookCtrlD.segments[2].lastTransform = LHand;
		gunLookCtrlD.segments[2].thresholdAngleDifference = 0;
		gunLookCtrlD.segments[2].bendingMultiplier = 0.8f;
		gunLookCtrlD.segments[2].maxAngleDifference = 30;
		gunLookCtrlD.segments[2].maxBendingAngle = 80;
		gunLookCtrlD.segments[2].responsiveness = 100;
		
		gunLookCtrlD.nonAffectedJoints = new NonAffectedJoints[0];
		gunLookCtrlD.Init();
		
		//M
		gunLookCtrlM.rootNode = Root;
		// The long-gun controller uses one spine-to-neck segment only, since both hands hold the
		// same gun.
		gunLookCtrlM.LookStartBone = Neck;
		gunLookCtrlM.headLookVector = new Vector3(0.1f,0,1);
		gunLookCtrlM.segments = new BendingSegment[1];
		for (int i = 0; i < 1; i++)
			gunLookCtrlM.segments[i] = new BendingSegment();
		gunLookCtrlM.segments[0].firstTransform = UpHalfBody;
		gunLookCtrlM.segments[0].lastTransform = Neck;
		gunLookCtrlM.segments[0].thresholdAngleDifference = 0;
		gunLookCtrlM.segments[0].bendingMultiplier = 1;
		gunLookCtrlM.segments[0].maxAngleDifference = 40;
		gunLookCtrlM.segments[0].maxBendingAngle = 90;
		gunLookCtrlM.segments[0].responsiveness = 50;
		
		gunLookCtrlM.nonAffectedJoints = new NonAffectedJoints[0];
		gunLookCtrlM.Init();
	}
	
	/// <summary>
	/// Unlike InitGunLookParam, this writes into the segment and joint arrays the head-look
	/// controller already has, so each must already hold at least two entries before Init is
	/// called.
	/// </summary>
	public void SetHeadLookParam()
	{
		headLookCtrl.rootNode = Root;
		headLookCtrl.segments[0].firstTransform = UpperArm;
		headLookCtrl.segments[0].lastTransform = UpperArm;
		headLookCtrl.segments[0].thresholdAngleDifference = 30;
		headLookCtrl.segments[0].bendingMultiplier = 0.6f;
		headLookCtrl.segments[0].maxAngleDifference = 90;
		headLookCtrl.segments[0].maxBendingAngle = 70;
		headLookCtrl.segments[0].responsiveness = 2.5f;
		
		headLookCtrl.segments[1].firstTransform = Head;
		headLookCtrl.segments[1].lastTransform = Head;
		headLookCtrl.segments[1].thresholdAngleDifference = 30;
		headLookCtrl.segments[1].bendingMultiplier = 8;
		headLookCtrl.segments[1].maxAngleDifference = 30;
		headLookCtrl.segments[1].maxBendingAngle = 30;
		headLookCtrl.segments[1].responsiveness = 4;
		
		headLookCtrl.nonAffectedJoints[0].joint = LUpperArm;
		headLookCtrl.nonAffectedJoints[0].effect = 0.3f;
		headLookCtrl.nonAffectedJoints[1].joint = RUpperArm;
		headLookCtrl.nonAffectedJoints[1].effect = 0.3f;
		
		headLookCtrl.Init();
	}	
	
	/// <summary>
	/// Only controllers that are currently enabled are told to fade to disabled over the given
	/// time.
	/// </summary>
	public void DisableLook(LookType type , float time = 0.5f)
	{
		switch(type)
		{
		case LookType.gun_look:
			if(gunLookCtrlR.enabled)
			{
				gunLookCtrlR.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			if(gunLookCtrlD.enabled)
			{
				gunLookCtrlD.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			if(gunLookCtrlM.enabled)
			{
				gunLookCtrlM.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			break;
		case LookType.head_look:
			if(headLookCtrl.enabled)
			{
				headLookCtrl.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			break;
		case LookType.head_and_gun_look:
			if(gunLookCtrlR.enabled)
			{
				gunLookCtrlR.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			if(gunLookCtrlD.enabled)
			{
				gunLookCtrlD.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			if(gunLookCtrlM.enabled)
			{
				gunLookCtrlM.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			if(headLookCtrl.enabled)
			{
				headLookCtrl.SetCurrentGunLookState(LookStates.ToDisable , time);
			}
			break;
		}
	}
	
	/// <summary>
	/// Enables just the gun-look controller matching currentGunType and starts its fade in; Knife
	/// or Null enable no gun look.
	/// </summary>
	public void EnableLook(LookType type , float time = 0.5f)
	{
		
		switch(type)
		{
		case LookType.gun_look:
			switch(currentGunType)
			{
			case GunType.DoubleGun:
				gunLookCtrlD.enabled = true;
				gunLookCtrlD.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			case GunType.RightGun:
				gunLookCtrlR.enabled = true;
				gunLookCtrlR.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				gunLookCtrlM.enabled = true;
				gunLookCtrlM.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			}
			break;
		case LookType.head_look:
			headLookCtrl.enabled = true;
			headLookCtrl.SetCurrentGunLookState(LookStates.ToEnable , time);
			break;
		case LookType.head_and_gun_look:
			switch(currentGunType)
			{
			case GunType.DoubleGun:
				gunLookCtrlD.enabled = true;
				gunLookCtrlD.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			case GunType.RightGun:
				gunLookCtrlR.enabled = true;
				gunLookCtrlR.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				gunLookCtrlM.enabled = true;
				gunLookCtrlM.SetCurrentGunLookState(LookStates.ToEnable , time);
				break;
			}
			headLookCtrl.enabled = true;
			headLookCtrl.SetCurrentGunLookState(LookStates.ToEnable , time);
			break;
		}
	}
	
	/// <summary>
	/// Picks the running draw clip when the run clip is playing, otherwise the standing one, and
	/// remembers it in takingGun for the later finish checks. The draw sound is queued with a short
	/// delay.
	/// </summary>
	public void PlayTakingGun_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				takingGun = AnimationType.rightHandsPullOut_02_r;
				animationCtrl.PlayAnimation(1.2f , takingGun , true);
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_pistol , 0.15f, 1);
			}
			else
			{
				takingGun = AnimationType.rightHandsPullOut_02;
				animationCtrl.PlayAnimation(1f , takingGun , true);
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_pistol , 0.2f, 1);
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_shotgun , 0.2f, 1);
			
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				takingGun = AnimationType.rifePullgun_02_r;
				animationCtrl.PlayAnimation(1.5f , takingGun , true);
			}
			else
			{
				takingGun = AnimationType.rifePullgun_02;
				animationCtrl.PlayAnimation(1.5f , takingGun , true);
			}
			break;
		case GunType.DoubleGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_pistol , 0.2f, 1);
			
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				takingGun = AnimationType.bothHandsPullOut_02_r;
				animationCtrl.PlayAnimation(1.2f , takingGun , true);
			}
			else
			{
				takingGun = AnimationType.bothHandsPullOut_02;
				animationCtrl.PlayAnimation(1.2f , takingGun , true);
			}
			break;		
		}
	}
	
	/// <summary>
	/// Plays the standing draw clip for Cowboy and NPC models and returns it. Other models or gun
	/// types play nothing and return rightHandsPullOut_01.
	/// </summary>
	public AnimationType PlayTakingGun_AI()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				animationCtrl.PlayAnimation(1f , AnimationType.rightHandsPullOut_01 , true);
				return AnimationType.rightHandsPullOut_01;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				animationCtrl.PlayAnimation(1f , AnimationType.rifePullgun_01 , true);
				return AnimationType.rifePullgun_01;
			case GunType.DoubleGun:
				animationCtrl.PlayAnimation(1f , AnimationType.bothHandsPullOut_01 , true);
				return AnimationType.bothHandsPullOut_01;
			}	
			break;
		}
		
		return AnimationType.rightHandsPullOut_01;
	}
	
	/// <summary>
	/// True once the stored draw clip passes the fraction from AnimationCtrl at which the gun
	/// should move to the hand. Knife and Null always give false.
	/// </summary>
	public bool CanMountGunsOut_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(takingGun , AnimationCtrl.PullOutPistol_02_time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(takingGun , AnimationCtrl.rifePullgun_02_time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(takingGun , AnimationCtrl.bothHandsPullOut_02_time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	public bool IsTakingGunFinished_Player(float time)
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(takingGun,time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(takingGun , time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(takingGun , time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Converts that mount moment to seconds as clip length times fraction; for example, a 1.2 s
	/// clip with a fraction of 0.5 gives 0.6 s. Non-human models and Knife return 0.
	/// </summary>
	public float MountGunsOutTime_AI()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				return animationCtrl.GetAnimationTime(AnimationType.rightHandsPullOut_01) * AnimationCtrl.PullOutPistol_01_time;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				return animationCtrl.GetAnimationTime(AnimationType.rifePullgun_01)* AnimationCtrl.rifePullgun_01_time;
			case GunType.DoubleGun:
				return animationCtrl.GetAnimationTime(AnimationType.bothHandsPullOut_01) * AnimationCtrl.bothHandsPullOut_01_time;
			}	
			break;
		}
		
		return 0;		
	}
	
	/// <summary>
	/// Starts the holster clip, running or standing, and records it in pullingGunAni for
	/// IsPullInGunFinishedFromIdle and CanMountGunsIn. The sound delays differ by variant.
	/// </summary>
	public void PlayPullInGunsFromIdle()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_pistol , 0.5f, 1);
			
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				pullingGunAni = AnimationType.rightHandsPullIn_02_r;
				animationCtrl.PlayAnimation(1.5f , pullingGunAni , 0 , true );
			}
			else
			{
				pullingGunAni = AnimationType.rightHandsPullIn_02;
				animationCtrl.PlayAnimation(1.2f , pullingGunAni , 0 ,true);
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				pullingGunAni = AnimationType.rifePullIngun_02_r;
				animationCtrl.PlayAnimation(2f , pullingGunAni, 1, true );
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_shotgun , 0.28f, 1);
			}
			else
			{
				pullingGunAni = AnimationType.rifePullIngun_02;
				animationCtrl.PlayAnimation(1.2f , pullingGunAni , 1,true );
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_shotgun , 0.6f, 1);
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsPlaying(AnimationType.run)) 
			{
				pullingGunAni = AnimationType.bothHandsPullIn_02_r;
				animationCtrl.PlayAnimation(1.5f , pullingGunAni , true );
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_pistol , 0.2f, 1);
			}
			else
			{
				pullingGunAni = AnimationType.bothHandsPullIn_02;
				animationCtrl.PlayAnimation(1.2f , pullingGunAni , true );
				
				AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_pistol , 0.3f, 1);
			}
			break;
		}
	}
	
	/// <summary>
	/// Uses AnimationCtrl's backward finish check on the recorded holster clip; Knife and Null give
	/// false.
	/// </summary>
	public bool IsPullInGunFinishedFromIdle(float time )
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni , time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni , time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni , time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	public bool CanMountGunsIn()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni , AnimationCtrl.PullInPistol_02_time))
			{
				return true;
			}			
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni  , AnimationCtrl.rifePullIngun_02_time))
			{
				return true;
			}				
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinishBack(pullingGunAni , AnimationCtrl.bothHandsPullIn_02_time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Plays the reload clip at 1 / reload_time from the current gun's level data; for example, a
	/// reload_time of 2 plays it at half speed. Long guns use the fourth argument 1 and pistols 0.
	/// </summary>
	public void PlayReloadBullet_Player()
	{
		GunOriData gunOriData = GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
		float time = gunOriData.reload_time;
		
		switch(currentGunType)
		{
		case GunType.RightGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.reload_pistol , 0.5f, 1);
			
			animationCtrl.PlayAnimation(1f/time , AnimationType.rightHandReload , 0 , true);
			break;		
		case GunType.LongGunRilfe:
			//恢复motion
			
			animationCtrl.PlayAnimation(1f/time , AnimationType.rifeReload_R , 1 , true);
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.reload_rifle , 0.3f, 1);
			break;
		case GunType.LongGunShotgun:
			//恢复Motion
			animationCtrl.PlayAnimation(1f/time , AnimationType.rifeReload_R , 1 , true);
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.reload_shotgun , 0.3f, 1);
			break;
		case GunType.DoubleGun:
			AudioController.GetInstance().PlaySoundDelay(AudioName.reload_pistol , 0.6f, 1);
			
			animationCtrl.PlayAnimation(1f/time , AnimationType.bothHandsReload , 0 , true);
			break;
		}
	}
	
	public bool IsReloadBulletFinish_Player(float time)
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.rightHandReload , time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(AnimationType.rifeReload_R , time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.bothHandsReload , time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Like PlayTakingGun_AI: human models play the matching reload clip at speed 1 and return it,
	/// and anything else returns rightHandReload without playing.
	/// </summary>
	public AnimationType PlayReloadBullet_AI()
	{		
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				animationCtrl.PlayAnimation(1f , AnimationType.rightHandReload , 0 , true);
				return AnimationType.rightHandReload;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				animationCtrl.PlayAnimation(1f , AnimationType.rifeReload_R , 0 , true);
				return AnimationType.rifeReload_R;
			case GunType.DoubleGun:
				animationCtrl.PlayAnimation(1f , AnimationType.bothHandsReload , 0 , true);
				return AnimationType.bothHandsReload;
			}	
			break;
		}
		
		return AnimationType.rightHandReload;
	}
	
	/// <summary>
	/// Plays the gun-holding idle for currentGunType with a 0.2 s fade, or the knife idle with a 1
	/// s fade.
	/// </summary>
	public void PlayGunHoldingIdle_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.bothHandsIdle_01_ForTransition ,0, true);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rifeIdle_01 ,1,true);
			break;
		case GunType.DoubleGun:
			animationCtrl.PlayAnimation(1f , 0.2f,AnimationType.bothHandsIdle_01_ForTransition , 0 ,true);
			break;
		case GunType.Knife:
			animationCtrl.PlayAnimation(1f , 1f , AnimationType.knifeTakeIdle ,0, true);
			break;
		}
	}
	
	public void PlayGunHoldingIdle_AI()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.bothHandsIdle_01_ForTransition ,0, true);
				break;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rifeIdle_01 ,0,true);
				break;
			case GunType.DoubleGun:
				animationCtrl.PlayAnimation(1f , 0.2f ,AnimationType.bothHandsIdle_01_ForTransition , 0 ,true);
				break;
			case GunType.Knife:
				animationCtrl.PlayAnimation(1f , 1f , AnimationType.knifeTakeIdle , 0, true);
				break;
			}	
			break;
		}
	}
	
	/// <summary>
	/// Plays the aiming idle for the current firearm; Knife and Null play nothing.
	/// </summary>
	public void PlayGunHoldingAim_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rightHandIdle_02 , 1 , true);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rifeIdle_02 , 1 , true);
			break;
		case GunType.DoubleGun:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.bothHandsIdle_02 , 1 , true);
			break;
		}
	}
	
	public void PlayGunHoldingAim_AI()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rightHandIdle_02 , 1 , true);
				break;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.rifeIdle_02 , 1 , true);
				break;
			case GunType.DoubleGun:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.bothHandsIdle_02 , 1 , true);
				break;
			}	
			break;
		}
	}
	
	/// <summary>
	/// All listed models start their attack clip with no cross-fade; crawling zombies use
	/// attackCrawl.
	/// </summary>
	public void PlayAttackAnimation()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Zombies:
			if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
			{
				animationCtrl.PlayAnimation(1f , 0 , AnimationType.attackCrawl , 1 , true);
			}
			else
			{
				animationCtrl.PlayAnimation(1f , 0 , AnimationType.attack , 1 , true);
			}
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			animationCtrl.PlayAnimation(1f , 0 , AnimationType.attack , 1 , true);
			break;
		case ModelBonesType.Ogre:
			animationCtrl.PlayAnimation(1f , 0 , AnimationType.attack , 1 , true);
			break;
		case ModelBonesType.OgreBoss:
			animationCtrl.PlayAnimation(1f , 0 , AnimationType.attack , 1 , true);
			break;
		}
	}
	//动画时间
	public float GetAttackAniTime()
	{
		// Returns the length of the clip PlayAttackAnimation would play for this model, or 0 for
		// other models.
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Zombies:
			if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
			{
				return animationCtrl.GetAnimationTime(AnimationType.attackCrawl);
			}
			else
			{
				return animationCtrl.GetAnimationTime(AnimationType.attack);
			}
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			return animationCtrl.GetAnimationTime(AnimationType.attack);
		case ModelBonesType.Ogre:
			return animationCtrl.GetAnimationTime(AnimationType.attack);
		case ModelBonesType.OgreBoss:
			return animationCtrl.GetAnimationTime(AnimationType.attack);
		}	
		
		return 0;
	}
	
	/// <summary>
	/// The moment a melee hit lands, as attack length times a per-model fraction from
	/// AnimationCtrl; for example, a 2 s attack with a fraction of 0.4 lands at 0.8 s.
	/// </summary>
	public float GetAttackReachHitTime1()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Zombies:
			if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
			{
				return GetAttackAniTime() * AnimationCtrl.zombiesCrawlAttackHit;
			}
			else
			{
				return GetAttackAniTime() * AnimationCtrl.zombiesAttackHit1;
			}
		case ModelBonesType.Cheetah:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			return GetAttackAniTime() * AnimationCtrl.cheetahAttackHit;
		case ModelBonesType.Ogre:
			return GetAttackAniTime() * AnimationCtrl.OgreAttackHit;
		case ModelBonesType.OgreBoss:
			return GetAttackAniTime() * AnimationCtrl.OgreBossAttackHit;
		case ModelBonesType.Bear:
			return GetAttackAniTime() * AnimationCtrl.bearAttackHit;
		case ModelBonesType.Wolf:
			return GetAttackAniTime() * AnimationCtrl.wolfAttackHit;
		}	
		
		return 0;
	}
	
	/// <summary>
	/// Only zombies have a second hit moment; every other model returns 0.
	/// </summary>
	public float GetAttackReachHitTime2()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Zombies:
			return GetAttackAniTime() * AnimationCtrl.zombiesAttackHit2;
		}	
		
		return 0;
	}
	
	/// <summary>
	/// Returns true whatever the model type, including types that play nothing.
	/// </summary>
	public bool PlayAttackIdle()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Zombies:
			if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
			{
				animationCtrl.PlayAnimation(1f , AnimationType.crawlIdle , true);
			}
			else
			{
				animationCtrl.PlayAnimation(1f , AnimationType.attackIdle , true);
			}
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			animationCtrl.PlayAnimation(1f , AnimationType.idle01 , true);
			break;
		case ModelBonesType.Ogre:
			animationCtrl.PlayAnimation(1f , AnimationType.attackIdle , true);
			break;
		case ModelBonesType.OgreBoss:
			animationCtrl.PlayAnimation(1f , AnimationType.attackIdle , true);
			break;
		}					
		
		return true;
	}
	
	//发射
	public void PlayShootingAni_Player()
	{
		// Starts the shot or knife-swing clip for the local player's current weapon with no
		// cross-fade.
		switch(currentGunType)
		{
		case GunType.RightGun:
			animationCtrl.PlayAnimation(1f,0 , AnimationType.rightHandShoot , 1, true);
			break;
		case GunType.LongGunRilfe:
			animationCtrl.PlayAnimation(1f,0 , AnimationType.rifeShootFront_S , 1, true);
			break;
		case GunType.LongGunShotgun:
			animationCtrl.PlayAnimation(1f,0 , AnimationType.rifeShootFront_R , 1, true);
			break;
		case GunType.DoubleGun:
			animationCtrl.PlayAnimation(1f,0 , AnimationType.bothHandsShootFront , 1, true);
			break;
		case GunType.Knife:
			animationCtrl.PlayAnimation(1f,0 , AnimationType.knifeAttack , 1, true);
			break;
		}
	}
	
	/// <summary>
	/// Checks the clip PlayShootingAni_Player picked for the same gun type against the given
	/// fraction.
	/// </summary>
	public bool IsShootAniFinish_Player(float time)
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.rightHandShoot , time))
			{
				return true;
			}
			break;
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(AnimationType.rifeShootFront_S , time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
			if(animationCtrl.IsAnimationFinish(AnimationType.rifeShootFront_R , time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.bothHandsShootFront , time))
			{
				return true;
			}
			break;
		case GunType.Knife:
			if(animationCtrl.IsAnimationFinish(AnimationType.knifeAttack , time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// The first moment to fire or hit is a per-weapon fraction of the shot clip from
	/// AnimationCtrl.
	/// </summary>
	public bool IsAniReachShoot1_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(IsShootAniFinish_Player(AnimationCtrl.rShootTime))
			{
				return true;
			}
			break;
		case GunType.LongGunRilfe:
			if(IsShootAniFinish_Player(AnimationCtrl.mShootTimeS))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
			if(IsShootAniFinish_Player(AnimationCtrl.mShootTimeR))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(IsShootAniFinish_Player(AnimationCtrl.dShootTime1))
			{
				return true;
			}
			break;
		case GunType.Knife:
			if(IsShootAniFinish_Player(AnimationCtrl.KnifeHitTime1))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only DoubleGun and Knife have a second firing moment; the other weapons return false.
	/// </summary>
	public bool IsAniReachShoot2_Player()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			break;
		case GunType.DoubleGun:
			if(IsShootAniFinish_Player(AnimationCtrl.dShootTime2))
			{
				return true;
			}
			break;
		case GunType.Knife:
			if(IsShootAniFinish_Player(AnimationCtrl.KnifeHitTime2))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only Cowboy and NPC models play a shot clip here.
	/// </summary>
	public void PlayShootingAni_AI()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				animationCtrl.PlayAnimation(1f,0 , AnimationType.rightHandShoot , 1, true);
				break;
			case GunType.LongGunRilfe:
				animationCtrl.PlayAnimation(1f,0 , AnimationType.rifeShootFront_R , 1, true);
				break;
			case GunType.LongGunShotgun:
				animationCtrl.PlayAnimation(1f,0 , AnimationType.rifeShootFront_S , 1, true);
				break;
			case GunType.DoubleGun:
				animationCtrl.PlayAnimation(1f,0 , AnimationType.bothHandsShootFront , 1, true);
				break;
			case GunType.Knife:
				animationCtrl.PlayAnimation(1f,0 , AnimationType.knifeAttack , 1, true);
				break;	
			}
			break;
		}
	}
	//动画时间
	public float GetShootAniTime()
	{
		// Clip length for the current weapon on human models, used by the AI to schedule shots;
		// other models give 0.
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			switch(currentGunType)
			{
			case GunType.RightGun:
				return animationCtrl.GetAnimationTime(AnimationType.rightHandShoot);
			case GunType.LongGunRilfe:
				return animationCtrl.GetAnimationTime(AnimationType.rifeShootFront_S);
			case GunType.LongGunShotgun:
				return animationCtrl.GetAnimationTime(AnimationType.rifeShootFront_R);
			case GunType.DoubleGun:
				return animationCtrl.GetAnimationTime(AnimationType.bothHandsShootFront);
			case GunType.Knife:
				return animationCtrl.GetAnimationTime(AnimationType.knifeAttack);	
			}	
			break;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Seconds from the start of the shot clip to the first shot, length times fraction. Unlike
	/// GetShootAniTime, this does not check the model type.
	/// </summary>
	public float ReachShootTime1_AI()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			return animationCtrl.GetAnimationTime(AnimationType.rightHandShoot) * AnimationCtrl.rShootTime;
		case GunType.LongGunRilfe:
			return animationCtrl.GetAnimationTime(AnimationType.rifeShootFront_S) * AnimationCtrl.mShootTimeS;
		case GunType.LongGunShotgun:
			return animationCtrl.GetAnimationTime(AnimationType.rifeShootFront_R) * AnimationCtrl.mShootTimeR;
		case GunType.DoubleGun:
			return animationCtrl.GetAnimationTime(AnimationType.bothHandsShootFront) * AnimationCtrl.dShootTime1;
		case GunType.Knife:
			return animationCtrl.GetAnimationTime(AnimationType.knifeAttack) * AnimationCtrl.KnifeHitTime1;
		}
		
		return 0;
	}
	
	public float ReachShootTime2_AI()
	{
		switch(currentGunType)
		{
		case GunType.DoubleGun:
			return animationCtrl.GetAnimationTime(AnimationType.bothHandsShootFront) * AnimationCtrl.dShootTime2;
		case GunType.Knife:
			return animationCtrl.GetAnimationTime(AnimationType.knifeAttack) * AnimationCtrl.KnifeHitTime2;
		}		
		
		return 0;
	}
	
	//马身上取枪取枪
	public void PlayTakingGunOnHorse()
	{
		// On horseback the _01 draw clips are always used, whatever gait is playing.
		switch(currentGunType)
		{
		case GunType.RightGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_pistol , 0.2f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.rightHandsPullOut_01 , true);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_shotgun , 0.3f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.rifePullgun_01 , true);
			break;
		case GunType.DoubleGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_draw_pistol , 0.2f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.bothHandsPullOut_01 , true);
			break;
		}
	}
	
	/// <summary>
	/// Same mount-moment test as CanMountGunsOut_Player, but against the fixed on-horse _01 clips
	/// and their fractions.
	/// </summary>
	public bool CanMountGunsOutOnHorse()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.rightHandsPullOut_01 , AnimationCtrl.PullOutPistol_01_time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(AnimationType.rifePullgun_01 , AnimationCtrl.rifePullgun_01_time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.bothHandsPullOut_01, AnimationCtrl.bothHandsPullOut_01_time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	public bool IsTakingGunFinishedOnHorse(float time)
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.rightHandsPullOut_01,time))
			{
				return true;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinish(AnimationType.rifePullgun_01, time))
			{
				return true;
			}
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinish(AnimationType.bothHandsPullOut_01 , time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Holsters with the _01 clips, using the fourth argument 0 for every gun type.
	/// </summary>
	public void PlayPullInGunsOnHorse()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_pistol , 0.5f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.rightHandsPullIn_01 , 0, true);
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_shotgun , 0.8f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.rifePullIngun_01 , 0, true );
			break;
		case GunType.DoubleGun:
			
			AudioController.GetInstance().PlaySoundDelay(AudioName.player_hold_pistol , 0.5f, 1);
			
			animationCtrl.PlayAnimation(1f , AnimationType.bothHandsPullIn_01 , 0 , true );
			break;
		}
	}
	
	/// <summary>
	/// When no gun type matches, this returns true rather than false.
	/// </summary>
	public bool IsPullInGunFinshedOnHorse(float time)
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			return animationCtrl.IsAnimationFinishBack(AnimationType.rightHandsPullIn_01,time);
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			return animationCtrl.IsAnimationFinishBack(AnimationType.rifePullIngun_01, time);
		case GunType.DoubleGun:
			return animationCtrl.IsAnimationFinishBack(AnimationType.bothHandsPullIn_01 , time);
		}
		
		return true;
	}
	
	public bool CanMountGunsInOnHorse()
	{
		switch(currentGunType)
		{
		case GunType.RightGun:
			if(animationCtrl.IsAnimationFinishBack(AnimationType.rightHandsPullIn_01,AnimationCtrl.PullInPistol_01_time))
			{
				return true;
			}			
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			if(animationCtrl.IsAnimationFinishBack(AnimationType.rifePullIngun_01 , AnimationCtrl.rifePullIngun_01_time))
			{
				return true;
			}				
			break;
		case GunType.DoubleGun:
			if(animationCtrl.IsAnimationFinishBack(AnimationType.bothHandsPullIn_01 , AnimationCtrl.bothHandsPullIn_01_time))
			{
				return true;
			}
			break;
		}
		
		return false;
	}
		
	/// <summary>
	/// Only NPC models have an avoid clip.
	/// </summary>
	public void PlayAvoidAni()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.NPC:
			{
				animationCtrl.PlayAnimation(1f , AnimationType.avoid , true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Chooses the base idle clip by model type, and Lady models also by animalType, recording it
	/// for IsIdleFinished. Types not listed leave idleAni at Null and play nothing.
	/// </summary>
	public void PlayIdle()
	{
		idleAni = AnimationType.Null;
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
			idleAni = AnimationType.Idle_01;
			break;
		case ModelBonesType.Horse:
			idleAni = AnimationType.horseRideIdle01_horse;
			break;
		case ModelBonesType.NPC:
			idleAni = AnimationType.Idle_01;
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			idleAni = AnimationType.idle01;
			break;
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				idleAni = AnimationType.idle01_bid;
				break;
			case AnimalType.Pro01:
				idleAni = AnimationType.idle01_pro01;
				break;
			case AnimalType.Pro02:
				idleAni = AnimationType.idle01_pro02;
				break;
			}
			break;
		}
		
		if(idleAni != AnimationType.Null)
		{
			animationCtrl.PlayAnimation(1 , idleAni , true);
		}		
	}
	
	/// <summary>
	/// Plays the secondary idle and returns its length so the caller can time it. The clip is
	/// restarted only once the previous play has passed 99 percent. NPC and unlisted models return
	/// 0.
	/// </summary>
	public float PlayIdleAdd()
	{
		idleAni = AnimationType.Null;
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
			idleAni = AnimationType.idle02;
			break;
		case ModelBonesType.Horse:
			idleAni = AnimationType.horseRideIdle02_horse;
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			idleAni = AnimationType.idle02;
			break;
		case ModelBonesType.NPC:
			break;
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				idleAni = AnimationType.idle02_bid;
				break;
			case AnimalType.Pro01:
				idleAni = AnimationType.idle02_pro01;
				break;
			case AnimalType.Pro02:
				idleAni = AnimationType.idle02_pro02;
				break;
			}
			break;
		}
		
		if(idleAni != AnimationType.Null)
		{
			// The 0.99 check keeps repeated calls from restarting a secondary idle that is still
			// playing.
			if(animationCtrl.IsAnimationFinish(idleAni , 0.99f))
			{
				animationCtrl.PlayAnimation(1 , idleAni , true);
			}
			return animationCtrl.GetAnimationTime(idleAni);
		}			
		
		return 0;
	}
	
	/// <summary>
	/// Starts the base idle and, through the call with the extra 0 argument, the matching
	/// transition clip, both with 0.2 s fades.
	/// </summary>
	public void PlayLayerTopTransition()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.NPC:
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.Idle_01 , true);
			animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.bothHandsIdle_01_ForTransition , 0,true);
			break;
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_bid , true);
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_bid_ForTrasition , 0 ,true);
				break;
			case AnimalType.Pro01:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_pro01 , true);
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_pro01_ForTrasition , 0, true);
				break;
			case AnimalType.Pro02:
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_pro02 , true);
				animationCtrl.PlayAnimation(1f , 0.2f , AnimationType.idle01_pro02_ForTrasition , 0 , true);
				break;
			}
			break;
		}		
	}
	
	/// <summary>
	/// NPCs play the given clip with a 0.5 s fade, while Lady models play their shock clip instead.
	/// </summary>
	public void PlayLookAround(AnimationType type)
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.NPC:
			{
				animationCtrl.PlayAnimation(1f , 0.5f , type , 0, true);
				break;
			}
			case ModelBonesType.Lady:
			{
				PlayShockAni();
				break;
			}
		}
	}
	
	public void StopIdleAnimation()
	{
		animationCtrl.StopAnimationLayer1();
	}
	
	/// <summary>
	/// Null counts as finished, so callers never wait on a model with no idle clip; otherwise 90
	/// percent played counts as finished.
	/// </summary>
	public bool IsIdleFinished()
	{		
		if(idleAni == AnimationType.Null)
		{
			return true;
		}
			
		if(animationCtrl.IsAnimationFinish(idleAni , 0.9f))
		{
			return true;
		}
		
		return false;
	}
	
	//马到死的动作
	public float PlayHorseToDie()
	{
		// Only the Horse model plays its fall clip and returns its length; anything else returns
		// 0.
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Horse:
			{
				animationCtrl.PlayAnimation(1f , 0 , AnimationType.horseFallOff_horse , true);
				return animationCtrl.GetAnimationTime(AnimationType.horseFallOff_horse);
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Plays the talk clip and returns its length for Cowboy, NPC and Lady variants; other types
	/// return 0.
	/// </summary>
	public float PlayTalkAni()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Cowboy:
			{
				animationCtrl.PlayAnimation(1f , AnimationType.talk , true);
				return animationCtrl.GetAnimationTime(AnimationType.talk);
			}
			case ModelBonesType.NPC:
			{
				animationCtrl.PlayAnimation(1f , AnimationType.talk , true);
				return animationCtrl.GetAnimationTime(AnimationType.talk);
			}
			case ModelBonesType.Lady:
			{
				switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
				{
				case AnimalType.Bid01:
				case AnimalType.Bid02:
					animationCtrl.PlayAnimation(1f , AnimationType.talk_bid , true);
					return animationCtrl.GetAnimationTime(AnimationType.talk_bid);
				case AnimalType.Pro01:
					animationCtrl.PlayAnimation(1f , AnimationType.talk_pro01 , true);
					return animationCtrl.GetAnimationTime(AnimationType.talk_pro01);
				case AnimalType.Pro02:
					animationCtrl.PlayAnimation(1f , AnimationType.talk_pro02 , true);
					return animationCtrl.GetAnimationTime(AnimationType.talk_pro02);
				}
				break;
			}
		}
		
		return 0;
	}
	
	public void PlayShockAni()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
			break;
		case ModelBonesType.NPC:
			animationCtrl.PlayAnimation(1f , AnimationType.shock , 0, true);
			break;
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				animationCtrl.PlayAnimation(1f , AnimationType.shock_bid , 0 , true);
				break;
			case AnimalType.Pro01:
				animationCtrl.PlayAnimation(1f , AnimationType.shock_pro01 , 0 , true);
				break;
			case AnimalType.Pro02:
				animationCtrl.PlayAnimation(1f , AnimationType.shock_pro02 , 0 , true);
				break;
			}
			break;
		}
	}
	
	//npc附近行为
	public float PlayNpcShow()
	{
		// Keyed on the AI animalType rather than the model type. Pro01 and Pro02 both play
		// dance_pro01, and all six horse kinds share one show clip.
		switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
		{
		case AnimalType.Sheriff:
			animationCtrl.PlayAnimation(1f , AnimationType.NPC_Sheriff_show , true);
			return animationCtrl.GetAnimationTime(AnimationType.NPC_Sheriff_show);
		case AnimalType.Blacksmith:
			animationCtrl.PlayAnimation(1f , AnimationType.NPC_Blacksmith_show , true);
			return animationCtrl.GetAnimationTime(AnimationType.NPC_Blacksmith_show);
		case AnimalType.Groom:
			animationCtrl.PlayAnimation(1f , AnimationType.NPC_Groom_show , true);
			return animationCtrl.GetAnimationTime(AnimationType.NPC_Groom_show);
		case AnimalType.Shopowner:
			animationCtrl.PlayAnimation(1f , AnimationType.NPC_Shopowner_show , true);
			return animationCtrl.GetAnimationTime(AnimationType.NPC_Shopowner_show);
		case AnimalType.Pro01:
			animationCtrl.PlayAnimation(1f, 0.5f , AnimationType.dance_pro01 , true);
			return animationCtrl.GetAnimationTime(AnimationType.dance_pro01);
		case AnimalType.Pro02:
			animationCtrl.PlayAnimation(1f, 0.5f , AnimationType.dance_pro01 , true);
			return animationCtrl.GetAnimationTime(AnimationType.dance_pro01);
		case AnimalType.Horse1:
		case AnimalType.Horse2:
		case AnimalType.Horse3:
		case AnimalType.Horse4:
		case AnimalType.Horse5:
		case AnimalType.Horse6:
			animationCtrl.PlayAnimation(1f , AnimationType.horseGroom_show , true);
			return animationCtrl.GetAnimationTime(AnimationType.horseGroom_show);
		}
		return 0;
	}
	
	//倒地应对
	public AnimationType PlayDieAnimation()
	{
		// Picks and starts the death clip for the model. Cowboys and NPCs choose die01 or die03
		// with equal chance. A model type not listed plays nothing and returns the previous
		// curDieAni.
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			if(UnityEngine.Random.Range(0,1f) < 0.5f)
			{
				curDieAni = AnimationType.die01;
			}
			else
			{
				curDieAni = AnimationType.die03;
			}
			animationCtrl.PlayAnimation(1f , curDieAni , true);
			break;
		case ModelBonesType.Ogre:
		case ModelBonesType.OgreBoss:
			curDieAni = AnimationType.die;
			animationCtrl.PlayAnimation(1f , curDieAni , true);
			break;
		case ModelBonesType.Zombies:
			if(m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
			{
				curDieAni = AnimationType.dieCrawl;
			}
			else
			{
				curDieAni = AnimationType.die01;
			}
			animationCtrl.PlayAnimation(1f , curDieAni , true);
			break;
		case ModelBonesType.Cheetah:
		case ModelBonesType.Bear:
		case ModelBonesType.Wolf:
		case ModelBonesType.Deer:
		case ModelBonesType.Fox:
			curDieAni = AnimationType.die;
			animationCtrl.PlayAnimation(1f , curDieAni , true);
			break;
		case ModelBonesType.Horse:
			curDieAni = AnimationType.horseFallOff_horse;		
			animationCtrl.PlayAnimation(1f , curDieAni , true);
			break;
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				curDieAni = AnimationType.die_bid;
				animationCtrl.PlayAnimation(1f , curDieAni , true);
				break;
			case AnimalType.Pro01:
				curDieAni = AnimationType.die_pro01;
				animationCtrl.PlayAnimation(1f , curDieAni , true);
				break;
			case AnimalType.Pro02:
				curDieAni = AnimationType.die_pro02;
				animationCtrl.PlayAnimation(1f , curDieAni , true);
				break;	
			}
			break;
		}
		return curDieAni;
	}
	
	/// <summary>
	/// Starts the hit reaction and returns its length; models without a hit clip return 0.
	/// </summary>
	public float PlayBeHitAni()
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
		case ModelBonesType.NPC:
			animationCtrl.PlayAnimation(1f , AnimationType.beHit , true);				
			return animationCtrl.GetAnimationTime(AnimationType.beHit);
		case ModelBonesType.Lady:
			switch(m_player.m_dPlayerBaseData.m_dAIdata.animalType)
			{
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				animationCtrl.PlayAnimation(1f , AnimationType.behit_bid , true);
				return animationCtrl.GetAnimationTime(AnimationType.behit_bid);
			case AnimalType.Pro01:
				animationCtrl.PlayAnimation(1f , AnimationType.behit_pro01 , true);
				return animationCtrl.GetAnimationTime(AnimationType.behit_pro01);
			case AnimalType.Pro02:
				animationCtrl.PlayAnimation(1f , AnimationType.behit_pro02 , true);
				return animationCtrl.GetAnimationTime(AnimationType.behit_pro02);	
			}
			break;
		}
				
		return 0;
	}
	
	/// <summary>
	/// These helpers move only gunR, and only when it exists, whatever the current gun type.
	/// </summary>
	public void QdPutGunOnHand()
	{
		if(gunR != null)
		{
			SetGunMount(GunMountPos.RightHand);
		}
	}
	
	public void QdPutGunOnFoot()
	{
		if(gunR != null)
		{
			SetGunMount(GunMountPos.RightFoot);
		}
	}
	
	public void PlayQdIdle()
	{
		animationCtrl.PlayAnimation(1f , 0 , AnimationType.duelIdle01 , true);
	}
	
	/// <summary>
	/// Only the Cowboy model plays or adjusts the duelShoot clip.
	/// </summary>
	public void SetQdShootAniSpeed(float speed)
	{	
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
			animationCtrl.SetCurrentAnimationSpeed(AnimationType.duelShoot , speed);
			break;
		}
	}
	
	public void PlayQdShootAni(float speed = 1f)
	{
		switch(m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
		case ModelBonesType.Cowboy:
			animationCtrl.PlayAnimation(speed , AnimationType.duelShoot , true);
			break;
		}
	}
	
	/// <summary>
	/// The three checks mark successive points inside the single duelShoot clip, with the fractions
	/// kept in AnimationCtrl.
	/// </summary>
	public bool IsQdPullOutGunReach()
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelShoot , AnimationCtrl.QuickDrawPullOutTime);
	}
	
	public bool IsQdShootReach()
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelShoot , AnimationCtrl.QuickDrawShootTime);	
	}
	
	public bool IsQdPullInReach()
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelShoot , AnimationCtrl.QuickDrawPullInTime);	
	}
	
	public bool IsQdShootFinish(float time = 0.9f)
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelShoot , time);
	}
	
	public void PlayQdFailed()
	{
		animationCtrl.PlayAnimation(1 , AnimationType.duelFailed , true);
	}
	
	public bool IsQdFailedFinish(float time)
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelFailed , time);
	}
	
	public void PlayQdWin()
	{
		animationCtrl.PlayAnimation(1 , AnimationType.duelWin , true);
	}
	
	public bool IsQdWinFinish(float time)
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelWin , time);
	}
	
	public void PlayQdMoveRightAni(float speed)
	{
		animationCtrl.PlayAnimation(speed , AnimationType.duelMove_R , true);
	}
	
	public bool IsQdMoveRightFinished(float time = 0.99f)
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelMove_R , time);
	}
	
	public void PlayQdMoveLeftAni(float speed)
	{
		animationCtrl.PlayAnimation(speed , AnimationType.duelMove_L , true);
	}
	
	public bool IsQdMoveLeftFinished(float time = 0.99f)
	{
		return animationCtrl.IsAnimationFinish(AnimationType.duelMove_L , time);
	}
	
	/// <summary>
	/// Prepares a movement rig. ObjectMoveParent is placed at this character's world pose and under
	/// its parent, ObjectMove is reset to a zero local pose, and the character becomes a child of
	/// ObjectMove with zero local pose. Moving ObjectMove then carries the character.
	/// RecoverQdMoveLeftRightParent has to run afterward to undo the nesting.
	/// </summary>
	public void SetQdMoveLeftRightParent()
	{
		GameObject duelmove = QuickDrawPosCtrl.GetInstance().ObjectMove;
		
		GameObject duelMoveParent = QuickDrawPosCtrl.GetInstance().ObjectMoveParent;
		
		//recover current pos
		duelMoveParent.transform.position = transform.position;
		// Position and rotation are copied before reparenting, so the helper takes the character's
		// place at the exact world pose it had.
		duelMoveParent.transform.rotation = transform.rotation;
		duelMoveParent.transform.parent = transform.parent;
		
		//set move
		duelmove.transform.localPosition = Vector3.zero;
		duelmove.transform.localRotation = Quaternion.identity;
		// After this the character has no local offset, so any motion on ObjectMove appears
		// directly as character motion.
		transform.parent = duelmove.transform;
		//recover local pos
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Undoes SetQdMoveLeftRightParent. The world pose reached through ObjectMove is saved, the
	/// character goes back under the parent the helper was placed under, the helper is returned
	/// under QuickDrawPosCtrl's parent, and the saved pose is reapplied so the distance moved is
	/// kept.
	/// </summary>
	public void RecoverQdMoveLeftRightParent()
	{
		GameObject duelMoveParent = QuickDrawPosCtrl.GetInstance().ObjectMoveParent;
	
		
		//可能会导致位移，考虑记录当前位置。
		Vector3 pos = transform.position;
		Quaternion rotation = transform.rotation;		
		
		// The helper is reparented only after the character has left it, so moving the helper does
		// not drag the character along.
		transform.parent = duelMoveParent.transform.parent;
		duelMoveParent.transform.parent = QuickDrawPosCtrl.GetInstance().transform.parent;
		
		transform.position = pos;
		transform.rotation = rotation;
		
	}
	
	/// <summary>
	/// Called at the end of MyUpdate; it clears only tagRunBack and leaves the dead-band memory in
	/// place.
	/// </summary>
	public void ClearUpdateTags()
	{
		tagRunBack = false;
	}
		
	/// <summary>
	/// Sets the per-tick tag and the copy JudgeRunBackFront falls back on inside its dead band.
	/// </summary>
	public void SetRunBackTag(bool on)
	{
		tagRunBackNotClear = on;
		tagRunBack = on;			
	}
	
	/// <summary>
	/// Despite the name, this only sets the flag read by the gait and holding-gun overlay code.
	/// </summary>
	public void IsHoldingGunIdle(bool enable)
	{
		isHoldingGunIdle = enable;
	}
	
	/// <summary>
	/// Resolves one enemy shot at the local player and returns whether it hits. It first reports
	/// the attack to MissionCtrl and stops at once, with no tracer, when GameCtrl forbids hitting.
	/// It then picks the muzzle point and applies a tutorial rule, a random roll against hitRate
	/// and a line-of-sight raycast. Every later outcome spawns a tracer marked hit or miss.
	/// </summary>
	public bool EnemyGunShootHit(float hitRate , Vector3 startPos , bool isFirstShoot)
	{
		//干掉主角射击的时候，alert技能生效
		MissionCtrl.GetInstance().PlayerAttackedNpc(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
		
		// This return comes after the mission alert, so the attack is still reported even when the
		// shot is not resolved.
		if(!GameCtrl.GetInstance().GetCanHitPlayer())
		{
			return false;
		}
		
		// DoubleGun alternates hands through isFirstShoot (left for the first shot, right for the
		// second). Long guns fire from the front middle mount, and every other type from the right
		// hand.
		Vector3 fireStart = Vector3.zero;
		switch(GetCurrentGunType())
		{
		case GunType.DoubleGun:
			if(isFirstShoot)
			{
				fireStart = gunLeftHand.position;	
			}
			else
			{
				fireStart = gunRightHand.position;
			}
			break;
		case GunType.LongGunShotgun:
		case GunType.LongGunRilfe:
			fireStart = gunMiddleFront.position;
			break;
		default:
			fireStart = gunRightHand.position;
			break;
		}	
		
		//新手教学用，第一次死之后无敌
		if(!GameDataSave.HasPlayedTutorial && MyPlayerLoader.GetMyPlayerRealtimeData().current_blood >= MyPlayerLoader.GetMyPlayerRealtimeData().max_blood)
		{
			// Before the tutorial has been played, a shot at a player at full health is always
			// treated as a hit without a roll or raycast.
			BulletTailFactory.GetInstance().GenerateEnemyBulletTail(fireStart , GameCtrl.GetInstance().myPlayer , true);				
			return true;	
		}
		
		// Example: with hitRate 0.7, a roll of 0.8 misses here and a roll of 0.5 goes on to the
		// raycast; a hitRate of 1 or more never misses at this step.
		if(UnityEngine.Random.Range(0f,1f) > hitRate)
		{
			BulletTailFactory.GetInstance().GenerateEnemyBulletTail(fireStart , GameCtrl.GetInstance().myPlayer , false);
			return false;
		}
		
		RaycastHit hitInfo = new RaycastHit();
		Player player = GameCtrl.GetInstance().myPlayer;
		// Both rays reach at most 300 units against EnemyGunMask. The ray toward the upper arm is
		// cast only when the ray toward the neck hits nothing, because the || short-circuits. If
		// the neck ray hits an obstacle first, that obstacle decides the result.
		if(Physics.Raycast(startPos , player.Neck.position - startPos , out hitInfo , 300f , GameCtrl.EnemyGunMask)
		|| Physics.Raycast(startPos , player.UpperArm.position - startPos , out hitInfo , 300f , GameCtrl.EnemyGunMask))
		{
			// Only a first hit on the player layer counts; a ray stopped by scenery or another
			// object falls through to the miss tracer below.
			if(hitInfo.collider.gameObject.layer == GameCtrl.PlayerLayer)
			{
				BulletTailFactory.GetInstance().GenerateEnemyBulletTail(fireStart , GameCtrl.GetInstance().myPlayer , true);
				return true;
			}
		}
		
		BulletTailFactory.GetInstance().GenerateEnemyBulletTail(fireStart , GameCtrl.GetInstance().myPlayer , false);
		return false;
	}
}
