/*
 * Keeps one HUD health bar per enemy transform: GenerateEnemyBlood creates a named bar and
 * SetCurrentBlood updates its fill and text. Each frame LateUpdate places every enabled bar above
 * its target, going from the main camera's viewport to the UI camera. Bars whose target was
 * destroyed are removed in LateUpdate, and DestroyBloodPrefab removes one on request.
 */
using UnityEngine;
using System.Collections.Generic;

//敌人头上的血条
public class UI_PlayingUI_Bloods : MonoBehaviour
{
	class BloodBar
	{
		public GameObject barObject;
		public UISprite spriteBlood;
		public UILabel labelBlood;
		/// <summary>
		/// A disabled bar is skipped by LateUpdate, so it stays hidden and unmoved.
		/// </summary>
		public bool enable = true;
	}

	Dictionary<Transform, BloodBar> bloodBars = new Dictionary<Transform, BloodBar>();
	/// <summary>
	/// Filled during enumeration and applied afterwards, because the dictionary cannot change while
	/// it is being enumerated.
	/// </summary>
	List<Transform> removeList = new List<Transform>();
	//血条编号只增不减: 活着的血条名字不重复
	int barNumber = 0;

	//血条在头顶的高度
	Vector3 headOffset = new Vector3(0f, 0.4f, 0f);

	public void GenerateEnemyBlood(Transform target)
	{
		// One bar per target; a second call for the same transform does nothing.
		if(target == null || bloodBars.ContainsKey(target)){
			return;
		}
		//血条按角色命名(骨骼往上找到角色)
		Transform owner = target;
		// Climbs parents until one has a Player component, or to the root if none does.
		while(owner.parent != null && owner.GetComponent<Player>() == null){
			owner = owner.parent;
		}
		string barName = "Blood_" + owner.name + "_" + barNumber++;
		BloodBar bar = new BloodBar();
		bar.barObject = UIBuild.Child(transform, barName);
		bar.spriteBlood = UIBuild.Child<UISprite>(bar.barObject.transform, barName + "_Sprite");
		bar.spriteBlood.fillAmount = 1f;
		bar.labelBlood = UIBuild.Label(bar.barObject.transform, barName + "_Label", "");
		bloodBars.Add(target, bar);
	}

	public void SetCurrentBlood(Transform target, float currentBlood, float maxBlood)
	{
		BloodBar bar;
		if(target == null || !bloodBars.TryGetValue(target, out bar)){
			return;
		}
		// Fill is clamped to 0..1 and is 0 when max is not positive: 30 of 120 gives 0.25 and the
		// text 30/120; negative blood shows as 0.
		float fill = maxBlood > 0f ? Mathf.Clamp01(currentBlood / maxBlood) : 0f;
		bar.spriteBlood.fillAmount = fill;
		bar.labelBlood.text = Mathf.Max(0f, currentBlood).ToString("0") + "/" + maxBlood.ToString("0");
	}

	public void SetCurrentBloodEnable(Transform target, bool enable)
	{
		BloodBar bar;
		if(target == null || !bloodBars.TryGetValue(target, out bar)){
			return;
		}
		bar.enable = enable;
		bar.barObject.SetActiveRecursively(enable);
	}

	public void DestroyBloodPrefab(Transform target)
	{
		BloodBar bar;
		if(target == null || !bloodBars.TryGetValue(target, out bar)){
			return;
		}
		bloodBars.Remove(target);
		Destroy(bar.barObject);
	}

	void LateUpdate()
	{
		Camera mainCamera = null;
		if(GameCtrl.GetInstance() != null && GameCtrl.GetInstance().cameraCtrl != null){
			mainCamera = GameCtrl.GetInstance().cameraCtrl.MainCamera;
		}
		Camera uiCamera = UI_Manage.GetInstance().uiCamera;

		removeList.Clear();
		foreach(KeyValuePair<Transform, BloodBar> pair in bloodBars){
			// Under Unity's equality rules, a destroyed target compares equal to null.
			if(pair.Key == null){
				removeList.Add(pair.Key);
				continue;
			}
			if(!pair.Value.enable || mainCamera == null || uiCamera == null){
				continue;
			}
			Vector3 viewPos = mainCamera.WorldToViewportPoint(pair.Key.position + headOffset);
			// Positive z means in front of the main camera; bars behind it are hidden but still
			// moved.
			bool visible = viewPos.z > 0f;
			if(pair.Value.barObject.active != visible){
				pair.Value.barObject.SetActiveRecursively(visible);
			}
			Vector3 uiPos = uiCamera.ViewportToWorldPoint(viewPos);
			// Only the x and y of the UI camera's world point are kept.
			uiPos.z = 0f;
			pair.Value.barObject.transform.position = uiPos;
		}
		for(int i = 0; i < removeList.Count; i++){
			Destroy(bloodBars[removeList[i]].barObject);
			bloodBars.Remove(removeList[i]);
		}
	}
}
