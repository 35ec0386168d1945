/// <summary>
/// NPC roles 0 to 4: main or branch mission givers, permanent, or non-permanent.
/// </summary>
public enum MissionNpcType
{
    NULL = 0,
    
    MainMissionNPC = 1,
    
    BranchMissionNPC = 2,
    
    PermanentNPC = 3,
    
    NonPermanentNPC = 4
}
