/// <summary>
/// Base actor kinds numbered from Null 0 to NonPermanentNpc 8.
/// </summary>
public enum PlayerBaseType
{
	Null,

	Cowboy,

	Horse,

	MissionPerson,

	EnemyNPC,

	Zombies,

	Animal,

	Ogre,

	NonPermanentNpc
	
}
