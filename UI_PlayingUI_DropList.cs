/*
 * Shows a stack of pickup labels ("item xN"). Each is created by GenerateDropItem and destroyed by
 * Update once showTime seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;

//捡到的物品列表：捡到东西时显示一条“物品 xN”，过一会消失
public class UI_PlayingUI_DropList : MonoBehaviour
{
	class DropItemHint
	{
		public UILabel label;
		public float endTime;
	}

	public float showTime = 2.5f;

	List<DropItemHint> hints = new List<DropItemHint>();
	/// <summary>
	/// Only ever increases, so each label gets a unique child name.
	/// </summary>
	int hintIndex = 0;

	public void GenerateDropItem(DropGoodsType dropType, int num)
	{
		gameObject.active = true;
		DropItemHint hint = new DropItemHint();
		hint.label = UIBuild.Label(transform, "DropList_Item" + hintIndex, MyString.GetDropItemUIName(dropType) + " x" + num.ToString());
		// Stacks downward 30 units per live hint, so with two hints alive the new one goes to y =
		// -60.
		hint.label.transform.localPosition = new Vector3(0f, -30f * hints.Count, 0f);
		hint.endTime = Time.time + showTime;
		hints.Add(hint);
		hintIndex++;
	}

	void Update()
	{
		// Iterates backwards so RemoveAt does not skip entries.
		for(int i = hints.Count - 1; i >= 0; i--){
			if(Time.time >= hints[i].endTime){
				Destroy(hints[i].label.gameObject);
				hints.RemoveAt(i);
			}
		}
	}
}
