/*
 * Holds per-gun placement tables and builds the head and body hit boxes for a character model. The
 * tables are static Vector3 arrays that share one gun index. The nozzle and shell-ejection tables
 * have 16 entries each. The first-person position, rotation and compensation tables have 22
 * entries each, so an index above 15 is valid only for the last group. In the compensation tables
 * the first 16 entries are zero and only the last six hold offsets. SetColliderRegion picks box
 * sizes and bones by model type, then adds or reuses trigger BoxColliders on those bones and links
 * them back to the player.
 */
using UnityEngine;

/// <summary>
/// 枪支区域定义
/// </summary>
public class GameRegion
{

	/// <summary>
	/// GunNozzle[]
	/// 枪口Local位置
	/// </summary>
	public static	Vector3 [] GunNozzle= {
		new Vector3(0f,0.06535257f,0.1092625f),
		new Vector3(0f,0.06535257f,0.1979764f),
		new Vector3(0f,0.06535257f,0.2136658f),
		new Vector3(0f,0.04615564f,0.1314886f),
		new Vector3(0f,0.05862186f,0.1946555f),
		new Vector3(0f,0.06454558f,0.2729159f),
		new Vector3(0f,0.05130998f,0.2564065f),
		new Vector3(0f,0.06721992f,0.2911789f),
		new Vector3(0f,0.06721992f,0.2500239f),
		new Vector3(0f,0.06387312f,0.3611591f),
		new Vector3(0f,0.05397383f,0.3304324f),
		new Vector3(0f,0.05397383f,0.5826107f),
		new Vector3(0f,0.03458516f,0.7966321f), 
		new Vector3(0f,0.02484474f,0.6404259f), 
		new Vector3(0f,0.03675286f,0.636084f), 
		new Vector3(0f,0.02930186f,0.5685433f), 
	};
	/// <summary>
	/// GunShellPos[]
	/// 子弹/弹壳抛出位置
	/// </summary>
	public static	Vector3 [] GunShellPos= {
		new Vector3(0f,0.06535257f,0.02f), 
		new Vector3(0f,0.06535257f,0.02f), 
		new Vector3(0f,0.06535257f,0.02f), 
		new Vector3(0f,0.04615564f,0.02f), 
		new Vector3(0f,0.05862186f,0.02f), 
		new Vector3(0f,0.06454558f,0.02f), 
		new Vector3(0f,0.05130998f,0.02f), 
		new Vector3(0f,0.06721992f,0.02f), 
		new Vector3(0f,0.06721992f,0.02f), 
		new Vector3(0f,0.06387312f,0.08f), 
		new Vector3(0f,0.05397383f,0.08f),  
		new Vector3(0f,0.05397383f,0.12f), 
		new Vector3(0f,0.03458516f,0.12f),  
		new Vector3(0f,0.02484474f,0.12f),  
		new Vector3(0f,0.03675286f,0.12f),  
		new Vector3(0f,0.02930186f,0.18f),  
	};
	/// <summary>
	/// GunUIPos[]
	/// 枪支第一人称位置
	/// </summary>
	public static	Vector3 [] GunUIPos= {
		new Vector3(0f, 1.179642f, -4.620861f),
		new Vector3(-0.04013681f, 1.177556f, -4.723753f),
		new Vector3(-0.04013729f, 1.177556f, -4.692675f),

		new Vector3(-0.01784754f, 1.202749f, -4.5062f), 
		new Vector3(-0.04343081f, 1.186399f, -4.723753f), 
		new Vector3(-0.0657196f, 1.197905f, -4.570112f), 
		new Vector3(-0.04500389f, 1.219503f, -4.349752f), 
		new Vector3(-0.07250261f, 1.219503f, -4.346643f), 
		new Vector3(-0.05929661f, 1.204695f, -4.509317f), 
		new Vector3(-0.1192694f, 1.219745f, -4.317811f), 
		new Vector3(-0.1018715f, 1.207612f, -4.373793f), 
		new Vector3(-0.2045355f, 1.314561f, -3.685135f), 
		new Vector3(-0.164753f, 1.423403f, -2.775508f), 
		new Vector3(-0.1294913f, 1.338811f, -3.321983f), 
		new Vector3(-0.09631109f, 1.357492f, -3.316672f), 
		new Vector3(-0.09520435f, 1.32336f, -3.576207f), 
		new Vector3(-0.0412817f, 1.207846f, -4.545626f), 
		new Vector3(-0.03372097f, 1.230494f, -4.340853f), 
		new Vector3(-0.06823015f, 1.250908f, -4.251063f), 
		new Vector3(-0.06573677f, 1.240043f, -4.306615f), 
		new Vector3(-0.04364204f, 1.234484f, -4.386284f),
		new Vector3(-0.1032214f, 1.258907f, -4.19822f)
	};

	/// <summary>
	/// GunUIRot[]
	/// 枪支第一人称旋转角
	/// </summary>
	public static	Vector3 [] GunUIRot = {
		new Vector3(25.62576f, 118.6938f, 340.3179f),
		new Vector3(22.27302f, 131.6448f, 17.9791f),
		new Vector3(22.27302f, 131.6448f, 17.9791f),

		new Vector3(20.109f, 125.5071f, 15.07626f), 
		new Vector3(17.32974f, 131.2483f, 13.24838f), 
		new Vector3(16.56003f, 132.4772f, 5.117054f), 
		new Vector3(22.56396f, 124.1765f, 359.9846f), 
		new Vector3(15.64371f, 116.5613f, 7.311906f), 
		new Vector3(22.29981f, 129.6667f, 2.362544f), 
		new Vector3(11.3448f, 120.4404f, 9.456944f), 
		new Vector3(13.80468f, 121.77f, 6.328674f), 
		new Vector3(17.49474f, 127.2733f, 358.7466f), 
		new Vector3(15.62337f, 139.3013f, 6.540083f), 
		new Vector3(14.36621f, 138.0163f, 10.58982f), 
		new Vector3(19.4208f, 142.1222f, 19.55055f), 
		new Vector3(16.54904f, 139.6617f, 357.2996f), 
		new Vector3(22.82321f, 112.9118f, 15.91586f), 
		new Vector3(25.22692f, 122.1985f, 9.046288f), 
		new Vector3(25.22692f, 122.1985f, 9.046289f), 
		new Vector3(21.97677f, 126.4354f, 5.715805f), 
		new Vector3(26.89711f, 128.1387f, 9.827958f), 
		new Vector3(19.89438f, 132.431f, 4.08277f)
	};
	/// <summary>
	/// GunUIPos2[]
	/// 枪上下浮动补偿位
	/// </summary>
	public static	Vector3 [] GunUIPos2= {
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),

		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0.06900056f, -0.03445793f, 0.02840845f),
		new Vector3(0.06944792f, -0.01483861f, 0.007099879f), 
		new Vector3(0.1029126f, -0.01857359f, 0.05493061f), 
		new Vector3(0.06900004f, -0.006404829f, 0.01305172f), 
		new Vector3(0.06899985f, -0.02024976f, 0.0270203f), 
		new Vector3(0.09062145f, 0.009473846f, 0.06405187f)


	};
	/// <summary>
	/// GunUIRot2[]
	/// 枪上下浮动补偿位旋转
	/// </summary>
	public static	Vector3 [] GunUIRot2= {
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),

		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f), 
		new Vector3(18.87236f, 0f, 0f),
		new Vector3(17.44242f, 356.3179f, 358.8949f), 
		new Vector3(12.76862f, 0f, 0f), 
		new Vector3(14.00879f, 0f, 0f), 
		new Vector3(13.45748f, 0f, 0f), 
		new Vector3(10.43936f, 359.8958f, 350.0066f) 
	};

	/// <summary>
	/// player must not be null for any listed model type, because each case reads player.Head and a
	/// body bone before anything else is checked. Box centers and sizes are local to the chosen
	/// bone's transform, so the same numbers scale and rotate with that bone.
	/// </summary>
	public static void SetColliderRegion(ModelBonesType modelType, Player player)
	{
		// These zero defaults are never applied to a collider, because a type that matches no case
		// also leaves both transforms null.
		Vector3 bodyCenter = Vector3.zero;
		Vector3 bodySize = Vector3.zero;
		Vector3 headCenter = Vector3.zero;
		Vector3 headSize = Vector3.zero;
		// A type that matches no case leaves headTran and bodyTran null, so both collider blocks
		// below are skipped and the player's collider references are left unchanged.
		Transform headTran = null;
		Transform bodyTran = null;
		// Each case sets a center and size for the head box and the body box, and chooses which
		// bone carries each box.
		switch (modelType)
		{
			case ModelBonesType.Cowboy:
				// The box runs from 0.54 - 0.8 = -0.26 to 0.54 + 0.8 = 1.34 along the upper-arm
				// bone's local x, so it extends mostly to the positive side of the joint.
				bodyCenter = new Vector3(0.54f, 0f, 0f);
				bodySize = new Vector3(1.6f, 0.9f, 0.9f);
				headCenter = new Vector3(-0.14f, 0f, 0f);
				headSize = new Vector3(0.31f, 0.36f, 0.37f);
				headTran = player.Head;
				// Most types put the body box on UpperArm. Zombies, Ogre and OgreBoss use
				// DownHalfBody instead.
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.NPC:
				bodyCenter = new Vector3(0.54f, 0f, 0f);
				bodySize = new Vector3(2.34f, 0.9f, 1f);
				headCenter = new Vector3(-0.14f, 0f, 0f);
				headSize = new Vector3(0.35f, 0.4f, 0.4f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Lady:
				bodyCenter = new Vector3(0.6f, 0f, 0f);
				bodySize = new Vector3(2f, 0.9f, 1f);
				headCenter = new Vector3(-0.08f, 0f, 0f);
				headSize = new Vector3(0.35f, 0.35f, 0.35f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Zombies:
				headCenter = new Vector3(-0.1f, 0f, 0f);
				headSize = new Vector3(0.42f, 0.49f, 0.49f);
				bodyCenter = new Vector3(0.23f, 0f, 0f);
				bodySize = new Vector3(1.53f, 0.7f, 1f);
				headTran = player.Head;
				// The body bone differs from the Cowboy, NPC and Lady cases, so the center of 0.23
				// is measured along DownHalfBody's local axes.
				bodyTran = player.DownHalfBody;
				break;
			case ModelBonesType.Horse:
				bodyCenter = new Vector3(0.36f, 0f, 0f);
				bodySize = new Vector3(2.13f, 1.07f, 0.8f);
				// Unlike the humanoid cases, the head box is shifted up by 0.07 on local y. At
				// 0.89 by 0.7 by 0.5 it is larger than any other head box in this switch.
				headCenter = new Vector3(0.14f, 0.07f, 0f);
				headSize = new Vector3(0.89f, 0.7f, 0.5f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Ogre:
				bodyCenter = new Vector3(0.18f, 0f, 0f);
				bodySize = new Vector3(1.57f, 0.9f, 1f);
				headCenter = new Vector3(-0.1f, 0f, 0f);
				headSize = new Vector3(0.4f, 0.4f, 0.4f);
				headTran = player.Head;
				bodyTran = player.DownHalfBody;
				break;
			case ModelBonesType.OgreBoss:
				bodyCenter = new Vector3(0.21f, 0f, 0f);
				bodySize = new Vector3(1.92f, 0.9f, 1f);
				headCenter = new Vector3(-0.12f, 0f, 0f);
				headSize = new Vector3(0.5f, 0.5f, 0.5f);
				headTran = player.Head;
				bodyTran = player.DownHalfBody;
				break;
			case ModelBonesType.Cheetah:
				// For the animal cases the centers carry a y offset, which lifts the box off the
				// bone's local axis. The fox and the wolf cases also reach UpperArm.
				bodyCenter = new Vector3(0f, 0.07f, 0f);
				bodySize = new Vector3(1.26f, 0.68f, 0.51f);
				headCenter = new Vector3(-0.09f, 0.05f, 0f);
				headSize = new Vector3(0.34f, 0.36f, 0.29f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Fox:
				bodyCenter = new Vector3(0.14f, 0.05f, 0f);
				bodySize = new Vector3(0.8f, 0.53f, 0.29f);
				headCenter = new Vector3(0.0f, 0.0f, 0f);
				headSize = new Vector3(0.25f, 0.23f, 0.22f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Deer:
				bodyCenter = new Vector3(0.04f, 0.18f, 0f);
				bodySize = new Vector3(1.34f, 1.04f, 0.5f);
				headCenter = new Vector3(-0.1f, 0.06f, 0f);
				headSize = new Vector3(0.4f, 0.43f, 0.3f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Bear:
				// The negative center moves the box back along local x, so it spans -0.22 ± 0.915,
				// from -1.135 to 0.695.
				bodyCenter = new Vector3(-0.22f, 0.1f, 0f);
				bodySize = new Vector3(1.83f, 1.2f, 1f);
				headCenter = new Vector3(-0.05f, 0.12f, 0f);
				headSize = new Vector3(0.5f, 0.5f, 0.5f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
			case ModelBonesType.Wolf:
				bodyCenter = new Vector3(0.17f, 0f, 0f);
				bodySize = new Vector3(1f, 0.72f, 0.42f);
				headCenter = new Vector3(-0.06f, 0.03f, 0f);
				headSize = new Vector3(0.4f, 0.4f, 0.3f);
				headTran = player.Head;
				bodyTran = player.UpperArm;
				break;
		}
		// The body collider is set up before the head collider, and each block runs only if its
		// bone was chosen above.
		if (bodyTran != null)
		{
			// Looking for an existing component first means repeated calls reuse the same
			// BoxCollider instead of stacking extra ones on the bone.
			BoxCollider bodyBox = bodyTran.gameObject.GetComponent<BoxCollider>();
			if (bodyBox == null)
			{
				bodyBox = bodyTran.gameObject.AddComponent<BoxCollider>();
			}
			// The ColliderBody component sits on the same GameObject as the box and records which
			// player and which part the box belongs to.
			ColliderBody bodyCB = bodyTran.gameObject.GetComponent<ColliderBody>();
			if (bodyCB == null)
			{
				bodyCB = bodyTran.gameObject.AddComponent<ColliderBody>();
			}
			// Setting enabled each time brings back a box that was turned off earlier on a reused
			// bone.
			bodyBox.enabled= true;
			// As a trigger, the box reports overlaps but does not push rigidbodies or block
			// movement.
			bodyBox.isTrigger = true;
			bodyBox.center = bodyCenter;
			bodyBox.size = bodySize;
			bodyCB.player= player;
			bodyCB.part = ColliderBodyParts.Body ;
			// Overwrites any earlier reference, so the player always points at the body box from
			// the most recent call.
			player.bodyBoxCollider= bodyBox;
		}
		// This block mirrors the body block, using the head values and tagging the part as Head.
		if (headTran != null)
		{
			BoxCollider headBox = headTran.gameObject.GetComponent<BoxCollider>();
			if (headBox == null)
			{
				headBox = headTran.gameObject.AddComponent<BoxCollider>();
			}
			ColliderBody headCB = headTran.gameObject.GetComponent<ColliderBody>();
			if (headCB == null)
			{
				headCB = headTran.gameObject.AddComponent<ColliderBody>();
			}
			headBox.enabled = true;
			headBox.isTrigger = true;
			headBox.center = headCenter;
			headBox.size = headSize;
			headCB.player = player;
			headCB.part = ColliderBodyParts.Head;
			// Like the body reference, this replaces any head collider stored by a previous call.
			player.headBoxCollider = headBox;
		}
	}
}
