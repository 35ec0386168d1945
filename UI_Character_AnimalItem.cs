/*
 * Holds the NPC type for one gallery row and shows its display name.
 */
using UnityEngine;

public class UI_Character_AnimalItem : MonoBehaviour {
	[HideInInspector]
	public AnimalType animalType;
	
	public UILabel labelName;
	
	public void UpdateState(AnimalType _animalType)
	{
		animalType = _animalType;
		
		labelName.text = MyString.GetUICharacterName( animalType );
	}
}
