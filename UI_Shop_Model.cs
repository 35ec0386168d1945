/*
 * Drives the shop's 3D preview: one singleton owns the player, horse, NPC, weapon, supply and box
 * models, each under its own parent, and a camera renders them to a texture. Start launches
 * coroutines that build the player and horse once, put every part on the UIPlayer layer with the
 * shop shader, and leave the models inactive. SetModelType hides everything and switches on the
 * parent for one category. The Clicked methods and NpcChanged then swap clothes, horse material,
 * weapon, supply item or box within that category. Weapons and NPCs are built on demand by
 * coroutines that report back through delegates, and the stored IDs and types decide whether a
 * request repeats the last one.
 */
using UnityEngine;
using System.Collections;

public class UI_Shop_Model : MonoBehaviour
{
    public RenderToTexture renderToTexture;
    public GameObject modelPlayerParent;
    public GameObject modelHorseParent;
    public GameObject modelNpcParent;
    public GameObject modelGunParent;
    public GameObject modelKnifeParent;
    public Camera renderCamera;
    public Light renderLight;

    public MyRotateAndMoveObject rotateScript;
    public Shader selfShader;

    /// <summary>
    /// Generator fetched in Start; every build and material swap goes through it, so none of them
    /// can run before Start.
    /// </summary>
    CharacterGenerate m_pCharacterGenerate = null;


    /// <summary>
    /// Each model stays null until its coroutine or callback finishes; SetModelType and the change
    /// methods check for null before using one.
    /// </summary>
    GameObject modelPlayer = null;
    AnimationIgnoreTimescale playerAnimator = null;
    GameObject modelHorse = null;
    AnimationIgnoreTimescale horseAnimator = null;
    GameObject modelNpc = null;
    AnimationIgnoreTimescale npcAnimator = null;
    GameObject modelWeapon = null;

    public GameObject modelMinBloodParent;
    public GameObject modelMaxBloodParent;
    public GameObject modelBulletParent;

    public GameObject modelPistolBulletParent;
    public GameObject modelShotgunBulletParent;
    public GameObject modelRilfeBulletParent;
    public GameObject modelBloodParent;

    public GameObject modelMinBlood;
    public GameObject modelMaxBlood;
    public GameObject modelPistolBullet;
    public GameObject modelShotgunBullet;
    public GameObject modelRilfeBullet;

    public GameObject modelBoxParent;
    public UI_Shop_Model_BoxCtrl uiBoxCtrl;


    /// <summary>
    /// Layer index looked up by name in Start and stamped on every generated model; NameToLayer
    /// gives -1 when no layer has that name.
    /// </summary>
    int UIModelLayer = 0;
    

	/// <summary>
	/// Last applied IDs; -1 means nothing applied yet. The change methods skip a request whose ID
	/// equals the stored one.
	/// </summary>
	int currentHorseID = -1;
	int currentHeadID = -1;
	int currentBodyID = -1;
	int currentPantID = -1;
	
	int curWeaponID = -1;
	int curSupplayID = -1;
	
	/// <summary>
	/// Category now shown; SetModelType returns at once when asked for it again.
	/// </summary>
	ShopModelType currentType = ShopModelType.Null;
	
	/// <summary>
	/// Set true when the build coroutine ends; the player flag is also set straight away when
	/// settings hide the player model.
	/// </summary>
	bool generatePlayerFinish = false;
	bool generateHorseFinish = false;

    /// <summary>
    /// Type and kind of the latest request; WeaponGenerateBackCall and NpcGenerateBackCall read
    /// these when an asynchronous build returns.
    /// </summary>
    WeaponType curWeaponType = WeaponType.Null;
    SupplyType curSupplyType = SupplyType.Null;

    AnimalType curAnimalType = AnimalType.Null;

    /// <summary>
    /// The first instance to wake becomes Instance; later copies leave it unchanged.
    /// </summary>
    static UI_Shop_Model instance = null;
    public static UI_Shop_Model Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	// Use this for initialization
	void Start () 
	{
        m_pCharacterGenerate = CharacterGenerate.GetInstance();
        UIModelLayer = LayerMask.NameToLayer("UIPlayer");
		//生成人物
        
        generatePlayerFinish = false;
        generateHorseFinish = false;
        if (GameSystemSetting.ShouldShowShopPlayerModel())
        {
            StartCoroutine(GenneratePlayer());
        }
        else
        {
			// With the player model hidden, only the saved outfit IDs are recorded so that
			// GetHeadID, GetBodyID and GetPantID still report them.
			MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
            currentHeadID = data.head_ID;
            currentBodyID = data.body_ID;
            currentPantID = data.pant_ID;
            generatePlayerFinish = true;
        }
        //生成马匹
        if (GameSystemSetting.ShouldShowShopHorseModel())
        {
            StartCoroutine(GennerateHorse());
        }
        else
		{
			generateHorseFinish = false;
		}
	}
	
	/// <summary>
	/// Switches the preview to one category: hides everything, then shows the camera and parent for
	/// the requested type and resets and animates its model if it exists.
	/// </summary>
	public void SetModelType(ShopModelType type)
	{

		if(currentType == type) return;

        
        // Children are hidden but the root stays active, because deactivating it would stop the
        // coroutines running on this component.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;		
		
		switch(type)
		{
			case ShopModelType.Horse:
                // When settings turn this off the method returns with everything hidden and
                // currentType unchanged, so the same request will run again next time.
                if (!GameSystemSetting.ShouldShowShopHorseModel())
                    return;

                AudioController.GetInstance().PlaySound(AudioName.horse_up, 1.0f);

				renderCamera.gameObject.SetActiveRecursively(true);
				modelHorseParent.SetActiveRecursively(true);
				// If the horse coroutine has not finished yet, only the empty parent is shown.
				if(modelHorse != null)
				{
					InitHorsePos();
					horseAnimator.Play(AnimationType.horseRideIdle01_horse.ToString(), false, false);
					horseAnimator.Play(AnimationType.show.ToString(), false, true);

					//此处还需要改变马身上的贴图
					MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
					// enforce is true so the material is reapplied even when the saved ID equals
					// currentHorseID.
					HorseChangeClicked(data.horse_ID, true);
				}
				break;
			case ShopModelType.Player:
                if (!GameSystemSetting.ShouldShowShopPlayerModel())
                    return;

				renderCamera.gameObject.SetActiveRecursively(true);
				modelPlayerParent.SetActiveRecursively(true);
				if(modelPlayer != null)
				{
					InitPlayerPos();
					rotateScript.SetCtrlPlayer(modelPlayer, null);
					playerAnimator.Play(AnimationType.Idle_01.ToString(), false, false);
					playerAnimator.Play(AnimationType.CoatShow.ToString(), false, true);

					//此处还需要改变人物身上的贴图
					MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
					// Reapplies the saved outfit; each call does nothing when that slot already
					// holds the ID.
					ClothesChangeClicked(ClothesType.Head, data.head_ID);
					ClothesChangeClicked(ClothesType.Body, data.body_ID);
					ClothesChangeClicked(ClothesType.Pants, data.pant_ID);
				}
				break;
           case ShopModelType.NPCman:
                if (!GameSystemSetting.ShouldShowCharacterModel())
                    return;
				
				renderCamera.gameObject.SetActiveRecursively(true);
				modelNpcParent.SetActiveRecursively(true);
				if(modelNpc != null)
				{
					InitNpcPos();
					rotateScript.SetCtrlPlayer(modelNpc, null);
					
                    if (npcAnimator != null)
                    {
                        npcAnimator.Play(GetNpcIdleAnimation(curAnimalType).ToString(), false, false);
                    }
				}
				break;
			case ShopModelType.Weapon:
                if (!GameSystemSetting.ShouldShowShopWeaponModel())
                    return;

                renderCamera.gameObject.SetActiveRecursively(true);
                modelGunParent.SetActiveRecursively(true);
                // Both weapon parents are shown; which one holds a model depends on the last
                // WeaponChangeClicked.
                modelKnifeParent.SetActiveRecursively(true);
				break;
			case ShopModelType.Supply:
				// Supply and Box also turn on the light and have no settings check.
				renderCamera.gameObject.SetActiveRecursively(true);
				renderLight.gameObject.SetActiveRecursively(true);
				// Only the group parents are switched on; each item stays hidden until
				// SupplayChangeClicked enables one.
				modelBloodParent.active = true;
				modelBulletParent.active = true;
				break;
            case ShopModelType.Box:
                renderCamera.gameObject.SetActiveRecursively(true);
                renderLight.gameObject.SetActiveRecursively(true);
                // The box itself stays hidden until BoxChangeClicked calls SetCurrentBox.
                modelBoxParent.active = true;
                break;
			case ShopModelType.Null:
				break;
		}
		
		currentType = type;
	}
	
	/// <summary>
	/// Returns the model to its parent's origin with no rotation and unit scale before it is shown
	/// again.
	/// </summary>
	void InitHorsePos()
	{
		modelHorse.transform.localPosition = Vector3.zero;
		modelHorse.transform.localRotation = Quaternion.identity;
		modelHorse.transform.localScale = Vector3.one;
	}
	
	void InitPlayerPos()
	{
		modelPlayer.transform.localPosition = Vector3.zero;
		modelPlayer.transform.localRotation = Quaternion.identity;
		modelPlayer.transform.localScale = Vector3.one;
	}
	
	void InitNpcPos()
	{
		modelNpc.transform.localPosition = Vector3.zero;
		modelNpc.transform.localRotation = Quaternion.identity;
		modelNpc.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Drag deltas from UI_Shop_ModelUI arrive here and go to the rotate script, which acts on
	/// whatever model SetCtrlPlayer last gave it.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		rotateScript.OnDrag(delta);
	}
	
	public RenderTexture GetModelTexture()
	{
		return renderToTexture.GetRenderTexture();
	}
	
	public void DestroyTexture()
	{
		renderToTexture.DestroyTexture();
	}

    /// <summary>
    /// Builds the player from the saved head, body and pant IDs, waits for the generator coroutine,
    /// prepares the model for the preview camera and leaves it inactive until SetModelType(Player)
    /// shows it.
    /// </summary>
    IEnumerator GenneratePlayer()
    {
        MyPlayerRealtimeData playerData = MyPlayerLoader.GetMyPlayerRealtimeData();

        string playerConfig = CharacterGenerate.GetCowBoyConfig(playerData.head_ID, playerData.body_ID, playerData.pant_ID);
        yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(playerConfig));

        modelPlayer = m_pCharacterGenerate.GetCommonCharacter(playerConfig, AnimalType.Null);

        playerAnimator = modelPlayer.AddComponent<AnimationIgnoreTimescale>();

        // GetComponentsInChildren also returns the root's own Transform, so the root gets the
        // layer too.
        foreach (Transform tran in modelPlayer.GetComponentsInChildren<Transform>())
        {
            tran.gameObject.layer = UIModelLayer;
        }

        foreach(SkinnedMeshRenderer skinMesh in modelPlayer.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // Reading .material gives this renderer its own material instance, so the shader
            // change does not reach other objects sharing the original material.
            skinMesh.useLightProbes = false;
            skinMesh.updateWhenOffscreen = true;
            skinMesh.material.shader = selfShader;
        }
        modelPlayer.transform.parent = modelPlayerParent.transform;
        modelPlayer.transform.localPosition = Vector3.zero;
        modelPlayer.transform.localRotation = Quaternion.identity;
        modelPlayer.transform.localScale = Vector3.one;
        modelPlayer.SetActiveRecursively(false);
        // Records the outfit actually built so later clothes requests with the same IDs are
        // skipped.
        currentHeadID = playerData.head_ID;
        currentBodyID = playerData.body_ID;
        currentPantID = playerData.pant_ID;

        generatePlayerFinish = true;
    }

    /// <summary>
    /// The horse's look comes from the horse ID in the original player data, while currentHorseID
    /// comes from realtime data; SetModelType(Horse) reapplies the realtime ID with enforce when
    /// the horse is shown.
    /// </summary>
    IEnumerator GennerateHorse()
    {
        HorseOriData horseData = HorseLoader.GetHorseOriDataID(MyPlayerLoader.GetMyPlayerOriData().horse_ID);
        string horseConfig = CharacterGenerate.GetHorseConfig(horseData.src_index);

        yield return StartCoroutine(m_pCharacterGenerate.GenerateHorse());
        modelHorse = m_pCharacterGenerate.GetHorseGO(horseConfig);
        horseAnimator = modelHorse.AddComponent<AnimationIgnoreTimescale>();
        
        foreach(Transform tran in modelHorse.GetComponentsInChildren<Transform>())
        {
            tran.gameObject.layer = UIModelLayer;
        }
        foreach (SkinnedMeshRenderer skinMesh in modelHorse.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            skinMesh.useLightProbes = false;
            skinMesh.updateWhenOffscreen = true;
            skinMesh.material.shader = selfShader;
        }

        modelHorse.transform.parent = modelHorseParent.transform;
        modelHorse.transform.localPosition = Vector3.zero;
        modelHorse.transform.localRotation = Quaternion.identity;
        modelHorse.transform.localScale = Vector3.one;
        modelHorse.SetActiveRecursively(false);
        currentHorseID = MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID;
        generateHorseFinish = true;
    }

    //调用者调用后，需要将大回调中的模型进行实例化.Destroy();
    IEnumerator GenerateGun(int ID, GeneratFinishedOneDelegate FinishedBackCall = null)
    {
        string config = CharacterGenerate.GetGunResourceName(ID);
        while (!m_pCharacterGenerate.GunReady(config))
        {
            yield return null;
        }

        if (FinishedBackCall != null)
        {
            FinishedBackCall(m_pCharacterGenerate.GetGunGO(config));
        }
    }

    //调用者调用后，需要将大回调中的模型进行实例化.Destroy();
    IEnumerator GenerateKnife(int ID, GeneratFinishedOneDelegate FinishedBackCall = null)
    {
        KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(ID);
        // knife_src_index is used as an index into MyString.KnifeName to get the resource name.
        string KnifeConfig = MyString.KnifeName[(int)(knifeData.knife_src_index)];
        while (!m_pCharacterGenerate.KnifeReady(KnifeConfig))
        {
            yield return null;
        }
        if (FinishedBackCall != null)
        {
            FinishedBackCall(m_pCharacterGenerate.GetKnifeGO(KnifeConfig));
        }
    }

    //调用者调用后，需要将大回调中的模型进行实例化.Destroy();
    IEnumerator GenerateNpc(NpcParam param)
    {
        // Waits for the generator to build this kind, then passes kind and object to the callback
        // so the receiver can tell whether it is still wanted.
        string config = CharacterGenerate.GetCommonCharacterConfig(param.animalType);
        yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(config));
        if (param.FinishedBackCall != null)
        {
            param.FinishedBackCall(param.animalType, m_pCharacterGenerate.GetCommonCharacter(config, param.animalType));
        }
    }

    public bool GennerateFinished()
    {
		return true;
    }
	
	/// <summary>
	/// Swaps only the horse material, not the model; ignored when settings hide the horse, before
	/// the model exists, or when the ID is unchanged and enforce is false.
	/// </summary>
	public void HorseChangeClicked(int ID, bool enforce)
	{
        if (!GameSystemSetting.ShouldShowShopHorseModel())
            return;

        if (modelHorse == null)
		{
			return;
		}
		if(currentHorseID == ID && !enforce)
		{
			return;
		}

        // The ID is stored before the asynchronous swap, so a repeat request is skipped even while
        // the first swap is still running.
        currentHorseID = ID;

        m_pCharacterGenerate.ChangeHorseMaterial(modelHorse, CharacterGenerate.GetHorseConfig(HorseLoader.GetHorseOriDataID(ID).src_index), ChangeHorseBackCall);
	}

    /// <summary>
    /// Runs for each swapped renderer: restores the shop shader, then plays the show clip and sound
    /// only if the horse is active and show is not already playing, so several renderers do not
    /// restart it.
    /// </summary>
    public void ChangeHorseBackCall(SkinnedMeshRenderer skinMesh)
    {
        //调用材质转换方法-->

        skinMesh.useLightProbes = false;
        skinMesh.updateWhenOffscreen = true;
        skinMesh.material.shader = selfShader;
		
		if(modelHorse.gameObject.active && horseAnimator.IsPlaying(AnimationType.show.ToString()) == false)
        {
			horseAnimator.Play(AnimationType.show.ToString(), false, true);
			AudioController.GetInstance().PlaySound(AudioName.horse_up, 1.0f);
        }
    }
	
	/// <summary>
	/// Stores the slot ID first, even when the player model is hidden or not built, so the getters
	/// report the selection; the actual clothes swap needs the model.
	/// </summary>
	public void ClothesChangeClicked(ClothesType type, int ID)
	{

        switch (type)
		{
			case ClothesType.Head:
				if(currentHeadID == ID)
                {
                    return;
                }
				
				currentHeadID = ID;
				break;
			case ClothesType.Body:
				if(currentBodyID == ID)
				{
					return;
				}
				
				currentBodyID = ID;
				break;
			case ClothesType.Pants:
				if(currentPantID == ID)
				{
					return;
				}
				
				currentPantID = ID;
				break;
			// Other clothes types skip the duplicate check and always reach the swap.
			default:
				break;
		}

        if (!GameSystemSetting.ShouldShowShopPlayerModel())
            return;
       

        if (modelPlayer == null)
		{
			return;
		}
		//调用材质转换方法-->
        m_pCharacterGenerate.ChangePlayerClothes(modelPlayer, type, ID, UIModelLayer, ChangeClotheBackCall);
	}

    public int GetHeadID()
    {
        return currentHeadID;
    }

    public int GetBodyID()
    {
        return currentBodyID;
    }

    public int GetPantID()
    {
        return currentPantID;
    }

    /// <summary>
    /// Runs for each swapped clothing renderer; restores the shop shader and replays CoatShow only
    /// if the player is active and the clip is not already playing.
    /// </summary>
    public void ChangeClotheBackCall(SkinnedMeshRenderer render)
    {
        //调用材质转换方法-->

        render.useLightProbes = false;
        render.updateWhenOffscreen = true;
        render.material.shader = selfShader;
        
        if (modelPlayer.gameObject.active && playerAnimator.IsPlaying(AnimationType.CoatShow.ToString()) == false) 
        {
			playerAnimator.Play(AnimationType.CoatShow.ToString(), false, true);
		}
    }
	
	/// <summary>
	/// A repeat of the current type and ID only reactivates the existing model; otherwise the old
	/// model is destroyed and a build coroutine matching the type is started. Other weapon types
	/// start nothing and leave modelWeapon null.
	/// </summary>
	public void WeaponChangeClicked(WeaponType weaponType, int ID)
	{
        if (!GameSystemSetting.ShouldShowShopWeaponModel())
            return;

        if (weaponType == curWeaponType && curWeaponID == ID)
        {
            if (modelWeapon != null)
            {
                modelWeapon.gameObject.SetActiveRecursively(true);
            }
            return;
        }

        if (modelWeapon != null)
        {
            Destroy(modelWeapon);
            modelWeapon = null;
        }

        // Stored before the build so WeaponGenerateBackCall places the model by the latest type
        // and ID.
        curWeaponType = weaponType;
        curWeaponID = ID;
        switch (curWeaponType)
        {
            case WeaponType.Gun_Short:
            case WeaponType.Gun_Long:
                StartCoroutine(GenerateGun(ID, WeaponGenerateBackCall));
                break;
            case WeaponType.Knife:
                StartCoroutine(GenerateKnife(ID, WeaponGenerateBackCall));
                break;
        }
	}
    /// <summary>
    /// Adopts the returned object as modelWeapon, gives it the preview layer and shader (guns also
    /// get fixed colour and light parameters), then parents it under the gun or knife parent at its
    /// origin.
    /// </summary>
    void WeaponGenerateBackCall(GameObject model) 
     {
        switch (curWeaponType)
        {
            case WeaponType.Gun_Short:
            case WeaponType.Gun_Long:
                {
                    modelWeapon = model;
                    modelWeapon.layer = UIModelLayer;

                    modelWeapon.renderer.material.shader = selfShader;

                    GunOriData data = GunLoader.GetGunOriData(curWeaponID);

                    // Each channel is a 0-255 value turned into a float, e.g. 207/256 ≈ 0.809.
                    modelWeapon.renderer.material.SetColor("_Color", new Color(207.0f / 256.0f, 207.0f / 256.0f, 207.0f / 256.0f, 255.0f / 255.0f));
                    modelWeapon.renderer.material.SetColor("_HighLightColor", new Color(105.0f / 256.0f, 59.0f / 256.0f, 31.0f / 256.0f, 255.0f / 255.0f));
                    modelWeapon.renderer.material.SetFloat("_PowValue", 7.5f);
                    modelWeapon.renderer.material.SetVector("_LightDir", new Vector4(-1.95f, 0.82f, -2.17f, 0.0f));
                    modelWeapon.renderer.material.SetColor("_LightColor", new Color(169.0f / 256.0f, 96.0f / 256.0f, 28.0f / 256.0f, 255.0f / 255.0f));
                    modelWeapon.renderer.material.SetColor("_RimColor", new Color(75.0f / 256.0f, 143.0f / 256.0f, 255.0f / 256.0f, 255.0f / 255.0f));

                    // A DoubleGun gets a second copy parented to the first and posed by GunUIPos2
                    // and GunUIRot2; destroying modelWeapon removes the copy with it.
                    switch ((GunType)data.gun_type)
                    {
                        case GunType.DoubleGun:
                            {
                                GameObject modelGun = Instantiate(model) as GameObject;
                                modelGun.transform.parent = modelWeapon.transform;
                                // Integer division groups IDs in blocks of 11: IDs 0 to 10 use
                                // entry 0 and ID 25 uses entry 2.
                                modelGun.transform.localPosition = GameRegion.GunUIPos2[curWeaponID / 11];
                                modelGun.transform.localEulerAngles = GameRegion.GunUIRot2[curWeaponID / 11];
                            }
                            break;
                        case GunType.Normal:
                        case GunType.RightGun:
                        default:
                            break;
                    }

                    // The per-ID pose goes on the parent, and the gun sits at the parent's origin.
                    modelGunParent.transform.localPosition = GameRegion.GunUIPos[curWeaponID / 11];
                    modelGunParent.transform.localEulerAngles = GameRegion.GunUIRot[curWeaponID / 11];
                    modelWeapon.transform.parent = modelGunParent.transform;
                    modelWeapon.transform.localPosition = Vector3.zero;
                    modelWeapon.transform.localEulerAngles = Vector3.zero;
                 }
                    break;
                case WeaponType.Knife:
                 {
                    modelWeapon = model;
                    modelWeapon.layer = UIModelLayer;

                    modelWeapon.renderer.material.shader = selfShader;

                    modelWeapon.transform.parent = modelKnifeParent.transform;
                    modelWeapon.transform.localPosition = Vector3.zero;
                    modelWeapon.transform.localRotation = Quaternion.identity;
                }

                    break;
        }
     }
	
	/// <summary>
	/// Hides every supply item while keeping both group parents active, then shows one item and
	/// resets its Rotate component if it has one.
	/// </summary>
	public void SupplayChangeClicked(SupplyType supplyType, int ID)
	{
		curSupplyType = supplyType;
		curSupplayID = ID;
		
		modelBulletParent.SetActiveRecursively(false);
		modelBulletParent.active = true;
		modelBloodParent.SetActiveRecursively(false);
		modelBloodParent.active = true;

		switch(curSupplyType)
		{
		    case SupplyType.Blood:
			    // Blood ID 0 shows the small item; any other blood ID shows the large one.
			    if(ID == 0)
			    {
			        modelMinBloodParent.SetActiveRecursively(true);
		            Rotate minbloodrotate = modelMinBlood.GetComponent<Rotate>();
		            if(minbloodrotate != null)
		            {
		                minbloodrotate.ResetState();
		            }

			    }
			    else
			    {
			        Rotate maxbloodrotate = modelMaxBlood.GetComponent<Rotate>();
		            if(maxbloodrotate != null)
		            {
		                maxbloodrotate.ResetState();
		            }
			        modelMaxBloodParent.SetActiveRecursively(true);
			    }
			    break;
		    case SupplyType.Bullet:
    	        // A bullet_type outside these three cases leaves every bullet hidden.
    	        switch (BulletLoader.GetBulletOriData(ID).bullet_type)
                {
                    case (int)BulletType.Pistol:
                            modelPistolBulletParent.SetActiveRecursively(true);
                            Rotate pistolbulletrotate = modelPistolBullet.GetComponent<Rotate>();
                            if(pistolbulletrotate != null)
                            {
                                pistolbulletrotate.ResetState();
                            }

                            break;
                    case (int)BulletType.Shotgun:
                            modelShotgunBulletParent.SetActiveRecursively(true);
                            pistolbulletrotate = modelShotgunBullet.GetComponent<Rotate>();
                            if(pistolbulletrotate != null)
                            {
                                pistolbulletrotate.ResetState();
                            }

                            break;
                    case (int)BulletType.Rilfe:
                            modelRilfeBulletParent.SetActiveRecursively(true);
                            pistolbulletrotate = modelRilfeBullet.GetComponent<Rotate>();
                            if(pistolbulletrotate != null)
                            {
                                pistolbulletrotate.ResetState();
                            }

                            break;
                }
			    break;
			}
	}

	/// <summary>
	/// Hides the box, keeping its parent active, then lets the box controller pick the material and
	/// show it again.
	/// </summary>
	public void BoxChangeClicked(int ID)
	{
	    modelBoxParent.SetActiveRecursively(false);
	    modelBoxParent.active = true;
	    uiBoxCtrl.SetCurrentBox(ID);
	}
    /// <summary>
    /// A repeat of the current kind reactivates the existing NPC; otherwise the old one is
    /// destroyed at once, any pending build is stopped and a new one is started.
    /// </summary>
    public void NpcChanged(AnimalType animalType)
    {
        if (!GameSystemSetting.ShouldShowCharacterModel())
            return;
		
		if(curAnimalType == animalType && modelNpc != null)
		{
			modelNpc.gameObject.SetActiveRecursively(true);
			return;
		}
		
        curAnimalType = animalType;

        if (modelNpc != null)
        {
            DestroyImmediate(modelNpc);
            modelNpc = null;
        }

        // StopCoroutine with a string only stops coroutines started with that string, which is why
        // GenerateNpc is started by name.
        StopCoroutine("GenerateNpc");
        StartCoroutine("GenerateNpc", new NpcParam(curAnimalType, NpcGenerateBackCall));
    }

    /// <summary>
    /// A reply for a kind that is no longer the current request is not adopted; otherwise the model
    /// is set up like the player and horse and becomes the drag target.
    /// </summary>
    void NpcGenerateBackCall(AnimalType animalType, GameObject model)
    {
        if (animalType != curAnimalType)
        {
            Destroy(modelNpc);
            return;
        }

        modelNpc = model;

        foreach(Transform tran in modelNpc.GetComponentsInChildren<Transform>())
        {
            tran.gameObject.layer = UIModelLayer;
        }

        foreach(SkinnedMeshRenderer skinMesh in modelNpc.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            skinMesh.useLightProbes = false;
            skinMesh.updateWhenOffscreen = true;
            skinMesh.material.shader = selfShader;
        }
		
        // The idle clip depends on the kind's bone type, as chosen by GetNpcIdleAnimation.
        npcAnimator = modelNpc.AddComponent<AnimationIgnoreTimescale>();
        AnimationType type = GetNpcIdleAnimation(animalType);
        npcAnimator.Play(type.ToString(), false, false);

        modelNpc.transform.parent = modelNpcParent.transform;
        modelNpc.transform.localPosition = Vector3.zero;
        modelNpc.transform.localRotation = Quaternion.identity;
        modelNpc.transform.localScale = Vector3.one;
        rotateScript.SetCtrlPlayer(modelNpc, null);
    }

    /// <summary>
    /// Maps the kind's bone type to its idle clip; Lady kinds other than Bid01, Bid02, Pro01 and
    /// Pro02, and bone types not listed, keep the Idle_01 default.
    /// </summary>
    AnimationType GetNpcIdleAnimation(AnimalType animalType)
    {
        AnimationType ani = AnimationType.Idle_01;
	
	    switch(ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType))
	    {
		    case ModelBonesType.Cowboy:
			    ani = AnimationType.Idle_01;
			    break;
		    case ModelBonesType.Horse:
			    ani = AnimationType.horseRideIdle01_horse;
			    break;
		    case ModelBonesType.NPC:
			    ani = AnimationType.Idle_01;
			    break;
		    case ModelBonesType.Cheetah:
		    case ModelBonesType.Bear:
		    case ModelBonesType.Wolf:
		    case ModelBonesType.Deer:
		    case ModelBonesType.Fox:
			    ani = AnimationType.idle01;
			    break;
		    case ModelBonesType.Lady:
			    switch(animalType)
			    {
			        case AnimalType.Bid01:
			        case AnimalType.Bid02:
				        ani = AnimationType.idle01_bid;
				        break;
			        case AnimalType.Pro01:
				        ani = AnimationType.idle01_pro01;
				        break;
			        case AnimalType.Pro02:
				        ani = AnimationType.idle01_pro02;
				        break;
			    }
			    break;
	    }

        return ani;
    }
	
	/// <summary>
	/// Holds the kind and the callback together because starting a coroutine by name passes a
	/// single argument.
	/// </summary>
	class NpcParam
	{
		public NpcParam(AnimalType _animalType, NpcGenerateFinished _FinishedBackCall)
		{
			animalType = _animalType;
			FinishedBackCall = _FinishedBackCall;
		}
		
		public AnimalType animalType;
		public NpcGenerateFinished FinishedBackCall;
	}
	
	public delegate void GeneratFinishedOneDelegate(GameObject model);
	public delegate void NpcGenerateFinished(AnimalType animalType, GameObject model);

}
