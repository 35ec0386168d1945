/*
 * Builds runtime models for characters, horses, guns and knives from Resources, creating an empty
 * object when nothing loads. It then fills in what the rest of the game looks up by name: the
 * bones from BonePaths, one empty clip per AnimationType, skinned mesh parts named head, body and
 * pants, look controllers for humanoids, and shadow and visibility components. Each add step first
 * checks for an existing child or component, so a loaded prefab keeps what it already has.
 * Materials load from Resources by name, with an unlit fallback. Config names begin with a bone
 * type, and GetModelBonesType reads that prefix back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 生成角色(主角、马、NPC、敌人、动物)、枪和刀的模型.
/// 模型从Resources读取(美术缺失时是空的占位物体), 再补上Player/BonesReference按名字查找的骨骼、
/// 动画(每个AnimationType一个片段)、蒙皮网格、看向控制、影子和可见性组件.
/// 配置名(config)以骨骼类型开头(cowboy_, npc_, lady_, zombies_, ogre_, ogreboss_, horse_ ...),
/// 和BonesReference.GetModelBonesType的规则一致.
/// </summary>
public class CharacterGenerate : MonoBehaviour
{
	#region Members
	/// <summary>
	/// Set in Awake, or created by GetInstance on first use; a later component's Awake overwrites
	/// it.
	/// </summary>
	static CharacterGenerate instance;

	//模型资源所在的目录
	private const string CharacterPath = "Characters/";
	private const string GunPath = "Guns/";
	private const string KnifePath = "Knifes/";
	private const string MaterialPath = "Materials/";

	//已经准备好的配置
	private HashSet<string> m_dReadyGuns = new HashSet<string>();
	/// <summary>
	/// Configs that GenerateGuns or GenerateKnifes has run for; GunReady and KnifeReady only check
	/// these sets.
	/// </summary>
	private HashSet<string> m_dReadyKnifes = new HashSet<string>();

	//所有骨骼模型用到的骨骼路径(叶子, 中间的节点一起生成)
	private static readonly string[] BonePaths = new string[]
	{
		"Bip001/Bip001 Pelvis/Bip001 L Thigh/Bip001_L_ Prop001_point",
		"Bip001/Bip001 Pelvis/Bip001 L Thigh/Bip001_L_ Prop_point",
		"Bip001/Bip001 Pelvis/Bip001 R Thigh/Bip001_R_ Prop002_point",
		"Bip001/Bip001 Pelvis/Bip001 R Thigh/Bip001_R_ Prop_point",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 L Thigh",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R Thigh",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Neck1/Bip001 Head",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand",
		"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Neck1/Bip001 Head",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001 L Finger3/Bip001 L Finger31",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001_L_ Prop",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/Bip001_L_ Prop001",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001 R Finger3/Bip001 R Finger31",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001_M_ Prop",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001_R_ Prop",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001_R_ Prop002",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Bip001_R_ Prop_kinfe",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/NPC_Blacksmith_tool02_bone01",
		"Bip001/Bip001 Spine/Bip001 Spine1/Bip001_M_ Prop_point",
		"Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 Head",
		"Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head",
		"Groom_show",
		"TakeOff_Left",
		"TakeOff_Right",
		"TakeOn_Left",
		"TakeOn_Right",
		"TakeOn_black",
		"horse:Bip001/Groom_show",
		"horse:Bip001/TakeOff_Left",
		"horse:Bip001/TakeOff_Right",
		"horse:Bip001/TakeOn_Left",
		"horse:Bip001/TakeOn_Right",
		"horse:Bip001/TakeOn_black",
		"horse:Bip001/cowboy",
		"horse:Bip001/horse:Bip001 Pelvis/horse:Bip001 Spine/horse:Bip001 Spine1/horse:Bip001 Spine2/horse:Bip001 Neck/horse:Bip001 Neck1/horse:Bip001 Neck2/horse:Bip001 Head/bridle_L",
		"horse:Bip001/horse:Bip001 Pelvis/horse:Bip001 Spine/horse:Bip001 Spine1/horse:Bip001 Spine2/horse:Bip001 Neck/horse:Bip001 Neck1/horse:Bip001 Neck2/horse:Bip001 Head/bridle_R",
		"horse:Bip001/horseFallDie",
		"horseFallDie",
		"horseFallOff"
	};

	//蒙皮网格的部件名
	public const string HeadMeshName = "head";
	public const string BodyMeshName = "body";
	public const string PantsMeshName = "pants";
	#endregion

	#region Methods
	public static CharacterGenerate GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("CharacterGenerate");
			// AddComponent runs Awake, which already sets instance, before the assignment here.
			instance = go.AddComponent<CharacterGenerate>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	#region Config
	public static string GetCommonCharacterConfig(AnimalType animalType)
	{
		ModelBonesType type = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType);
		return type.ToString().ToLower() + "_" + animalType.ToString();
	}

	public static string GetCowBoyConfig(int headID, int bodyID, int pantID)
	{
		// Example: head 1, body 2 and pants 3 give cowboy_1_2_3.
		return "cowboy_" + headID + "_" + bodyID + "_" + pantID;
	}

	public static string GetHorseConfig(AnimalType animalType)
	{
		return "horse_" + animalType.ToString();
	}

	public static string GetHorseConfig(int srcIndex)
	{
		return "horse_" + srcIndex;
	}

	public static string GetGunResourceName(int gunID)
	{
		GunOriData gunData = GunLoader.GetGunOriData(gunID);
		return MyString.GunName[gunData.gun_src_index];
	}

	/// <summary>
	/// 由配置名得到骨骼类型.
	/// </summary>
	public static ModelBonesType GetModelBonesType(string config)
	{
		// Only the text before the first underscore is compared, ignoring case, against every bone
		// type name. Example: NPC_Smith has the prefix npc and maps to NPC. A prefix that matches
		// nothing returns Null.
		string name = config.ToLower();
		int index = name.IndexOf('_');
		string prefix = index >= 0 ? name.Substring(0, index) : name;
		foreach (ModelBonesType type in Enum.GetValues(typeof(ModelBonesType)))
		{
			if (type.ToString().ToLower() == prefix)
			{
				return type;
			}
		}
		return ModelBonesType.Null;
	}
	#endregion

	#region Generate
	public IEnumerator GenerateCommonCharacter(string config)
	{
		yield return null;
	}

	public IEnumerator GenerateHorse()
	{
		yield return null;
	}

	public IEnumerator GenerateGuns(string config)
	{
		// Records the config as ready and yields one frame; GunReady returns true for it from then
		// on.
		m_dReadyGuns.Add(config);
		yield return null;
	}

	public IEnumerator GenerateKnifes(string config)
	{
		m_dReadyKnifes.Add(config);
		yield return null;
	}

	public bool GunReady(string config)
	{
		return m_dReadyGuns.Contains(config);
	}

	public bool KnifeReady(string config)
	{
		return m_dReadyKnifes.Contains(config);
	}

	/// <summary>
	/// 生成一个人物或动物的模型.
	/// </summary>
	public GameObject GetCommonCharacter(string config, AnimalType animalType)
	{
		// The config prefix decides the skeleton, and the animal type is used only when the prefix
		// names no bone type.
		ModelBonesType type = GetModelBonesType(config);
		if (type == ModelBonesType.Null)
		{
			type = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType);
		}
		return CreateModel(config, type);
	}

	/// <summary>
	/// 生成一匹马的模型.
	/// </summary>
	public GameObject GetHorseGO(string config)
	{
		GameObject horse = CreateModel(config, ModelBonesType.Horse);
		// The body material is named after the config itself, and the mesh keeps the horse's own
		// layer.
		SetMeshMaterial(horse, BodyMeshName, config, horse.layer);
		// A bridle child carrying LinerHorse is added only when none exists anywhere under the
		// model.
		if (horse.GetComponentsInChildren<LinerHorse>().Length == 0)
		{
			GameObject bridle = new GameObject("bridle");
			bridle.transform.parent = horse.transform;
			bridle.transform.localPosition = Vector3.zero;
			bridle.AddComponent<LinerHorse>();
		}
		return horse;
	}

	public GameObject GetGunGO(string config)
	{
		return CreateProp(GunPath, config);
	}

	public GameObject GetKnifeGO(string config)
	{
		return CreateProp(KnifePath, config);
	}
	#endregion

	#region Material
	/// <summary>
	/// 换马的皮肤(身体网格的材质).
	/// </summary>
	public void ChangeHorseMaterial(GameObject horse, string config, Action<SkinnedMeshRenderer> finished)
	{
		SkinnedMeshRenderer render = SetMeshMaterial(horse, BodyMeshName, config, horse.layer);
		if (finished != null && render != null)
		{
			finished(render);
		}
	}

	/// <summary>
	/// 换主角的衣服(头、身体或裤子网格的材质).
	/// </summary>
	public void ChangePlayerClothes(GameObject player, ClothesType type, int ID, int layer, Action<SkinnedMeshRenderer> finished)
	{
		// Body is the default, so any clothes type other than head or pants changes the body mesh.
		// Example: pants ID 4 loads cowboy_pants_4.
		string part = BodyMeshName;
		switch (type)
		{
			case ClothesType.Head:
				part = HeadMeshName;
				break;
			case ClothesType.Pants:
				part = PantsMeshName;
				break;
		}
		SkinnedMeshRenderer render = SetMeshMaterial(player, part, "cowboy_" + part + "_" + ID, layer);
		if (finished != null && render != null)
		{
			finished(render);
		}
	}

	private SkinnedMeshRenderer SetMeshMaterial(GameObject model, string part, string materialName, int layer)
	{
		// Adds the part if the model lacks it, then moves the part to the given layer.
		Transform mesh = model.transform.FindChild(part);
		if (mesh == null)
		{
			mesh = AddMesh(model.transform, part);
		}
		mesh.gameObject.layer = layer;
		SkinnedMeshRenderer render = mesh.GetComponent<SkinnedMeshRenderer>();
		Material material = LoadMaterial(materialName);
		render.sharedMaterial = material;
		render.material = material;
		return render;
	}

	private Material LoadMaterial(string name)
	{
		// A missing material is replaced by a new unlit material, and either one is given the
		// requested name.
		Material material = Resources.Load(MaterialPath + name) as Material;
		if (material == null)
		{
			material = new Material(Shader.Find("Unlit/Texture"));
		}
		material.name = name;
		return material;
	}
	#endregion

	#region Model
	private GameObject LoadOrCreate(string path, string name)
	{
		GameObject model = null;
		UnityEngine.Object res = Resources.Load(path + name);
		// Anything that is not a GameObject is ignored, and a new empty object is made instead.
		if (res is GameObject)
		{
			model = Instantiate(res) as GameObject;
		}
		if (model == null)
		{
			model = new GameObject();
		}
		// Naming the model after the config also drops the (Clone) suffix that Instantiate adds.
		model.name = name;
		model.SetActiveRecursively(true);
		return model;
	}

	private GameObject CreateModel(string config, ModelBonesType type)
	{
		GameObject model = LoadOrCreate(CharacterPath, config);
		// Humanoid types get upright bones and look controllers; horses and animals get neither.
		bool human = type == ModelBonesType.Cowboy || type == ModelBonesType.NPC || type == ModelBonesType.Lady
			|| type == ModelBonesType.Zombies || type == ModelBonesType.Ogre || type == ModelBonesType.OgreBoss;
		AddBones(model.transform, human);

		if (model.GetComponent<Animation>() == null)
		{
			model.AddComponent<Animation>();
		}
		// Every AnimationType gets a clip under its enum name, so a lookup by type always finds
		// one.
		AddAnimationClips(model.animation);
		if (model.GetComponent<AnimationCtrl>() == null)
		{
			model.AddComponent<AnimationCtrl>();
		}

		// Cowboys get separate head, body and pants meshes so clothes can be changed part by part;
		// every other type gets only a body mesh.
		switch (type)
		{
			case ModelBonesType.Cowboy:
				AddMesh(model.transform, HeadMeshName);
				AddMesh(model.transform, BodyMeshName);
				AddMesh(model.transform, PantsMeshName);
				break;
			default:
				AddMesh(model.transform, BodyMeshName);
				break;
		}

		if (human)
		{
			AddLookControllers(model);
		}

		if (model.GetComponent<CharacterShadowTest>() == null)
		{
			model.AddComponent<CharacterShadowTest>();
		}
		if (model.GetComponent<InCameraVisable>() == null)
		{
			model.AddComponent<InCameraVisable>();
		}
		return model;
	}

	//人形(Biped导入后)的骨骼-x朝上, GameRegion的身体和头的碰撞盒沿x
	private static readonly Quaternion UprightBone = Quaternion.Euler(0, 0, -90);

	/// <summary>
	/// 补上缺少的骨骼(upright: 人形, 骨骼按UprightBone转过, 偏移仍按模型的上下左右).
	/// </summary>
	private void AddBones(Transform root, bool upright)
	{
		// Each path is walked one segment at a time from the root and existing nodes are reused,
		// so a shared prefix such as Bip001/Bip001 Pelvis is built only once.
		foreach (string path in BonePaths)
		{
			Transform parent = root;
			foreach (string name in path.Split('/'))
			{
				Transform child = parent.FindChild(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.parent = parent;
					// In an upright skeleton only the top node is turned, and deeper offsets are
					// pre-rotated by the inverse. Example: a Head offset of (0, 0.35, 0) is stored
					// as (-0.35, 0, 0), which the top node's -90° z turn maps back to 0.35 m up.
					child.localPosition = upright && parent != root ? Quaternion.Inverse(UprightBone) * BoneOffset(name) : BoneOffset(name);
					child.localRotation = upright && parent == root ? UprightBone : Quaternion.identity;
					child.localScale = Vector3.one;
				}
				parent = child;
			}
		}
	}

	/// <summary>
	/// 骨骼相对父骨骼的大致位置(人形的比例), 让身体和头的碰撞盒在合适的高度:
	/// 胸(Spine1)在1.2米, 头骨在1.9米, 每种人形的头盒都在身体盒之上(NPC的身体盒最长, 到1.83米).
	/// </summary>
	private static Vector3 BoneOffset(string name)
	{
		float side = 0;
		if (name.Contains(" L ") || name.Contains("_L_"))
		{
			// Side is -1 for left names and +1 for right names. Example: Bip001 R Clavicle sits
			// 0.08 m toward +x, and each right arm bone below it sits a further 0.22 m out.
			side = -1;
		}
		else if (name.Contains(" R ") || name.Contains("_R_"))
		{
			side = 1;
		}
		// Only the three top nodes lift the skeleton. Names that match no rule, such as prop
		// points and horse points, sit at their parent's origin.
		if (name == "Bip001" || name == "Bip01" || name == "horse:Bip001")
		{
			return new Vector3(0, 1.0f, 0);
		}
		if (name.EndsWith("Spine") || name.EndsWith("Spine1") || name.EndsWith("Spine2"))
		{
			return new Vector3(0, 0.1f, 0);
		}
		if (name.EndsWith("Neck"))
		{
			return new Vector3(0, 0.35f, 0);
		}
		if (name.EndsWith("Neck1") || name.EndsWith("Neck2"))
		{
			return new Vector3(0, 0.05f, 0);
		}
		if (name.EndsWith("Head"))
		{
			return new Vector3(0, 0.35f, 0);
		}
		if (name.EndsWith("Clavicle"))
		{
			return new Vector3(side * 0.08f, 0, 0);
		}
		if (name.EndsWith("UpperArm") || name.EndsWith("Forearm") || name.EndsWith("Hand"))
		{
			return new Vector3(side * 0.22f, 0, 0);
		}
		if (name.EndsWith("Thigh"))
		{
			return new Vector3(side * 0.1f, -0.05f, 0);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// 每个动画类型一个片段(占位的动画).
	/// </summary>
	private void AddAnimationClips(Animation animation)
	{
		foreach (AnimationType type in Enum.GetValues(typeof(AnimationType)))
		{
			string name = type.ToString();
			// Existing clips are kept; only missing names get a new empty clip.
			if (animation[name] == null)
			{
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				animation.AddClip(clip, name);
			}
		}
	}

	private Transform AddMesh(Transform root, string name)
	{
		// Reuses an existing child with that name. A renderer is added only when the child has
		// none, using the material <root name>_<part>. Example: the head of model cowboy_1_2_3
		// loads cowboy_1_2_3_head.
		Transform mesh = root.FindChild(name);
		if (mesh == null)
		{
			mesh = new GameObject(name).transform;
			mesh.parent = root;
			mesh.localPosition = Vector3.zero;
			mesh.localRotation = Quaternion.identity;
		}
		SkinnedMeshRenderer render = mesh.GetComponent<SkinnedMeshRenderer>();
		if (render == null)
		{
			render = mesh.gameObject.AddComponent<SkinnedMeshRenderer>();
			render.sharedMaterial = LoadMaterial(root.name + "_" + name);
		}
		return mesh;
	}

	private void AddLookControllers(GameObject model)
	{
		if (model.GetComponent<HeadLookController>() == null)
		{
			// Each look controller is added disabled, and none are enabled in this class.
			model.AddComponent<HeadLookController>().enabled = false;
		}
		if (model.GetComponent<GunLookControllerR>() == null)
		{
			model.AddComponent<GunLookControllerR>().enabled = false;
		}
		if (model.GetComponent<GunLookControllerL>() == null)
		{
			model.AddComponent<GunLookControllerL>().enabled = false;
		}
		if (model.GetComponent<GunLookControllerM>() == null)
		{
			model.AddComponent<GunLookControllerM>().enabled = false;
		}
	}

	/// <summary>
	/// 枪或刀: 带网格渲染的物体.
	/// </summary>
	private GameObject CreateProp(string path, string config)
	{
		GameObject prop = LoadOrCreate(path, config);
		// A loaded prop keeps its own renderer and mesh filter, and only missing ones are added. A
		// new renderer gets the material named after the config.
		if (prop.GetComponent<MeshRenderer>() == null)
		{
			MeshRenderer render = prop.AddComponent<MeshRenderer>();
			render.sharedMaterial = LoadMaterial(config);
		}
		if (prop.GetComponent<MeshFilter>() == null)
		{
			prop.AddComponent<MeshFilter>();
		}
		return prop;
	}
	#endregion
	#endregion
}
