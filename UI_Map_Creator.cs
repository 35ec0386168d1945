/*
 * Provides the one UI_Map under this holder and forwards map calls to it. Init reuses a child
 * named UI_Map or creates the prefab, Show goes through Init, and the other forwarders act only
 * once an instance exists.
 */
using UnityEngine;

public class UI_Map_Creator : MonoBehaviour, UIBase
{
    private static object _lock = new object();
    public UICreator creator = new UICreator();

    string prefabName = "UI_Map";

    /// <summary>
    /// Inside a static lock, first looks for a child with the exact name UI_Map and registers its
    /// component, so repeated calls reuse it. Only when none is found does it call createUI with
    /// UIPrefab/UI_Map.
    /// </summary>
    public void Init()
    {
        lock (_lock)
        {
            gameObject.active = true;
            if (MonoInstance<UI_Map>.instance == null)
            {
                int count = transform.childCount;
                bool isCreatored = false;
                for (int i = 0; i < count; i++)
                {
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        isCreatored = true;
                        MonoInstance<UI_Map>.instance = transform.GetChild(i).GetComponent<UI_Map>();
                        break;
                    }
                }
                if (!isCreatored)
                {
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
        }
    }

    public void Show(object param)
    {
        // Show is the only method here that calls Init, so it is the one that can create the map.
        Init();
        MonoInstance<UI_Map>.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.Hide(param);
        }
        // The created UI is destroyed only when the creator's willDestroy flag is set.
        if (creator.willDestroy)
        {
            creator.destroyUI();
        }

        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.DisableButtons();
        }
    }

    public void ShowUICommon()
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.ShowUICommon();
        }
    }

    public void SetTutorialStep(UIMapTutorialStep tutorialStep)
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.SetTutorialStep(tutorialStep);
        }
    }

    public void IsTouchingMap()
    {
        if (MonoInstance<UI_Map>.instance != null)
        {
            MonoInstance<UI_Map>.instance.IsTouchingMap();
        }
    }
}
