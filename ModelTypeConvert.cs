/// <summary>
/// 角色类型与模型骨骼类型的对应.
/// </summary>
public static class ModelTypeConvert
{
	/// <summary>
	/// Maps each character type to the skeleton its animations use, so numbered variants share one
	/// skeleton; for example Wolf01, Wolf02 and Wolf03 all give ModelBonesType.Wolf, and the nine
	/// Cowboy types all give Cowboy.
	/// </summary>
	public static ModelBonesType ConvertAnimal2ModelBoneType(AnimalType animalType)
	{
		switch (animalType)
		{
			case AnimalType.Cowboy:
			case AnimalType.Cowboy1:
			case AnimalType.Cowboy2:
			case AnimalType.Cowboy3:
			case AnimalType.Cowboy4:
			case AnimalType.Cowboy5:
			case AnimalType.Cowboy6:
			case AnimalType.Cowboy7:
			case AnimalType.Cowboy8:
				return ModelBonesType.Cowboy;
			case AnimalType.Horse1:
			case AnimalType.Horse2:
			case AnimalType.Horse3:
			case AnimalType.Horse4:
			case AnimalType.Horse5:
			case AnimalType.Horse6:
				return ModelBonesType.Horse;
			case AnimalType.Pro01:
			case AnimalType.Pro02:
			case AnimalType.Bid01:
			case AnimalType.Bid02:
				return ModelBonesType.Lady;
			case AnimalType.Zombies01:
			case AnimalType.Zombies02:
			case AnimalType.Zombies03:
			case AnimalType.Zombies04:
			case AnimalType.Zombies05:
			case AnimalType.Zombies06:
			case AnimalType.Zombies07:
				return ModelBonesType.Zombies;
			case AnimalType.Ogre:
				return ModelBonesType.Ogre;
			case AnimalType.OgreBoss:
				return ModelBonesType.OgreBoss;
			case AnimalType.Cheetah:
				return ModelBonesType.Cheetah;
			case AnimalType.Bear:
				return ModelBonesType.Bear;
			case AnimalType.Wolf01:
			case AnimalType.Wolf02:
			case AnimalType.Wolf03:
				return ModelBonesType.Wolf;
			case AnimalType.Deer:
				return ModelBonesType.Deer;
			case AnimalType.Eagle:
				return ModelBonesType.Eagle;
			case AnimalType.Fox:
				return ModelBonesType.Fox;
			// Null maps to its own Null skeleton instead of falling through to NPC. Any type not
			// listed in this switch leaves it and gets NPC below.
			case AnimalType.Null:
				return ModelBonesType.Null;
		}
		//镇上的人物(Groom, Sheriff, Villager, Farmer, Robber ...)
		return ModelBonesType.NPC;
	}
}
