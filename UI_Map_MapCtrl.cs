/*
 * Runs the full-screen map. Show switches MiniMapCtrl into full-screen mode, draws its render
 * texture into the UI, and opens the mission panel and the icon layer. Hide pools the icons,
 * deactivates the whole map and hides three shared UI elements. ShowAnimalSkinPos drives a hint
 * panel. For animal skins it sets a text, moves a circle marker and points the map camera at fixed
 * coordinates. For other items it shows only the text, with the circle hidden.
 */
using UnityEngine;

public class UI_Map_MapCtrl : MonoBehaviour
{
	public UI_Map_IconCtrl uiIconCtrl;
	public UI_Map_MapMove uiMapMove;
	
	// asset refer
	public UITexture mapTexture;
	public UI_Map_MissionDescribe uiMapMissionDescribe;

    /// <summary>
    /// AnimalSkinMapObject is the hint panel whose active flag HideAnimalSkinHints checks;
    /// CircleObject is the map marker placed for each skin.
    /// </summary>
    public GameObject AnimalSkinMapObject;
    public GameObject CircleObject;
    public TweenScale CircleScale;
    public GameObject WordsObject;
    public UILabel lAnimalWords;

    // temp vars
    private Vector3 BearSkinCamLocalPos = new Vector3(44.28215f, -449.5558f, 188.0149f);
    private float BearSkinCamFieldView = 100;
    private Vector3 BearSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0.0f);

    private Vector3 DeerSkinCamLocalPos = new Vector3(44.28215f, -449.5558f, 188.0149f);
    private float DeerSkinCamFieldView = 100;
    private Vector3 DeerSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0.0f);

    private Vector3 FoxSkinCamLocalPos = new Vector3(392.2872f, -449.5558f, 264.9563f);
    private float FoxSkinCamFieldView = 100;
    private Vector3 FoxSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0.0f);

    private Vector3 JaguarSkinCamLocalPos = new Vector3(182.149f, -449.5558f, 189.3362f);
    private float JaguarSkinCamFieldView = 100;
    private Vector3 JaguarSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0.0f);

    private Vector3 WolfSkinCamLocalPos = new Vector3(175.0528f, -449.5558f, -76.31035f);
    private float WolfSkinCamFieldView = 100;
    private Vector3 WolfSkinCircleLocalPos = new Vector3(167.1f, -42.5f, 0.0f);

    void Start()
    {
	}
	
	public void Show()
	{
        MiniMapCtrl.Instance.Show(MiniMapState.FullScreenMap);
        // The map texture is the minimap's render texture, and a UV rect of (0, 0, 1, 1) shows all
        // of it with no offset or scaling.
        mapTexture.mainTexture = MiniMapCtrl.Instance.GetRenderTexture();
        mapTexture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

        uiMapMissionDescribe.Show();
        uiIconCtrl.Show();
        // Passing Null deactivates the hint panel, so each opening of the map starts with no skin
        // or item hint shown.
        ShowAnimalSkinPos(AnimalSkinMapType.Null);
	}

    public void Hide()
    {
        // Icons are pooled before the map's hierarchy is deactivated, so the next Show reuses
        // them.
        uiIconCtrl.DestroyAllHints();

        gameObject.SetActiveRecursively(false);

        // The coin and gem, blood and back elements of the shared UI are hidden together with the
        // map.
        UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
        UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Blood);
        UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Back);
    }

    public void EnableButtons()
	{
	}
	
	public void DisableButtons()
	{
	}
	
	void ButtonOnClicked(GameObject button)
	{
	}

    public void ShowAnimalSkinPos(AnimalSkinMapType animalType)
    {
        // Skin cases show the panel, place the circle and move the full-screen map camera. Item
        // cases show the panel with the circle deactivated and leave the camera where it is. Null
        // deactivates the whole panel, and a value with no case changes nothing.
        switch (animalType)
        {
            case AnimalSkinMapType.Null:
                AnimalSkinMapObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.BearSkin:
                lAnimalWords.text = "Bear skin can be found sometimes in the FOREST, or the chest in the store!";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.transform.localPosition = BearSkinCircleLocalPos;

                // The camera move targets the FullScreenMap state, the same state Show puts
                // MiniMapCtrl into.
                MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, BearSkinCamLocalPos, BearSkinCamFieldView);
                break;

            case AnimalSkinMapType.DeerSkin:
                lAnimalWords.text = "Deer skin can be found in the FOREST, or the chest in the store!";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.transform.localPosition = DeerSkinCircleLocalPos;

                MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, DeerSkinCamLocalPos, DeerSkinCamFieldView);
                break;

            case AnimalSkinMapType.FoxSkin:
                lAnimalWords.text = "Fox skin can be found outside the TOWN, or the chest in the store!";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.transform.localPosition = FoxSkinCircleLocalPos;

                MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, FoxSkinCamLocalPos, FoxSkinCamFieldView);
                break;

            case AnimalSkinMapType.JaguarSkin:
                lAnimalWords.text = "Jaguar skin can be found sometimes in the JAIL, or the chest in the store!";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.transform.localPosition = JaguarSkinCircleLocalPos;

                MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, JaguarSkinCamLocalPos, JaguarSkinCamFieldView);
                break;

            case AnimalSkinMapType.WolfSkin:
                lAnimalWords.text = "Wolf skin can be found in the CEMETERY, or the chest in the store!";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.transform.localPosition = WolfSkinCircleLocalPos;

                MiniMapCtrl.Instance.SetCameraPosAndField(MiniMapState.FullScreenMap, WolfSkinCamLocalPos, WolfSkinCamFieldView);
                break;

            case AnimalSkinMapType.BloodVial:
                lAnimalWords.text = "Blood Vial can be dropped from any people, and also sold in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                // The circle is switched off after the panel is activated, so for items the text
                // appears with no map marker.
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.BigBloodVial:
                lAnimalWords.text = "Big Blood Vial can be dropped from any people, and also sold in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.PistolAmmo:
                lAnimalWords.text = "Pistol Ammo can be dropped from pistol enemies, and also sold in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.ShotgunAmmo:
                lAnimalWords.text = "Shotgun Ammo can be dropped from shotgun enemies, and also sold in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.RifleAmmo:
                lAnimalWords.text = "Rifle Ammo can be dropped from rifle enemies, and also sold in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.GunPart1:
                lAnimalWords.text = "Broken Material can be dropped from easy enemies, and also the chest in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.GunPart2:
                lAnimalWords.text = "Small Material can be dropped from tough enemies, and also the chest in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.GunPart3:
                lAnimalWords.text = "Large Material can be dropped from really tough enemies, and also the chest in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.GunPart4:
                lAnimalWords.text = "Rare Material can be dropped from boss enemies, and also the chest in the store.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;

            case AnimalSkinMapType.WHISKY:
                lAnimalWords.text = "Whisky bottle can be found somewhere in the west, shot to collect and sell for a good price.";
                AnimalSkinMapObject.SetActiveRecursively(true);
                CircleObject.SetActiveRecursively(false);
                break;
        }
    }

    public void HideAnimalSkinHints()
    {
        // Resets the panel only when it is active, so calling this while it is already hidden does
        // nothing.
        if (AnimalSkinMapObject.active == true)
        {
            ShowAnimalSkinPos(AnimalSkinMapType.Null);
        }
    }
}
