/// <summary>
/// Skeleton rigs by body type, numbered from Null 0 to Fox 13.
/// </summary>
public enum ModelBonesType {

	Null,

	Cowboy,

	Horse,

	NPC,

	Lady,	

	Zombies,

	Ogre,

	OgreBoss,

	Cheetah,

	Bear,

	Wolf,

	Deer,

	Eagle,

	Fox,

}
