/*
 * Builds a player's runtime data. The constructor creates the concrete character type for the
 * given PlayerBaseType, starting in that type's Init state, and assigns it to player.m_player. It
 * then creates a MoveParam whose target yaw is the current yaw, a movement state machine bound to
 * the player, and MySteeringBehaviors for that player.
 */
using UnityEngine;

public class PlayerData
{
	public SteeringBehaviorsBase steering;
    public MoveParam m_dMoveParam;
    public StateMachine<Player> m_pPlayerMoveMachine;
	public int gunID;
	public int knifeID;

    public PlayerData(PlayerBaseType type, Player player)
    {
        // An unlisted type leaves player.m_player untouched, while movement data and steering are
        // still created below.
        switch(type)
        {
            case PlayerBaseType.Cowboy:
                {
                    player.m_player = new Cowboy(type, player, CowboyStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.Horse:
                {
                    player.m_player = new Horse(type, player, HorseStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.MissionPerson:
                {
                    player.m_player = new MissionPerson(type, player, MissionPersonStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.EnemyNPC:
                {
                    player.m_player = new enemy_npc(type, player, NPCenemyStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.Zombies:
                {
                    player.m_player = new Zombies(type, player, ZombiesStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.Animal:
                {
                    player.m_player = new Animal(type, player, AnimalStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.Ogre:
                {
                    player.m_player = new Ogre(type, player, OgreStates.Init.Instance);
                    break;
                }
            case PlayerBaseType.NonPermanentNpc:
                {
                    player.m_player = new NonPermanentNpc(type, player, NonPermanentNpcStates.Init.Instance);
                    break;
                }
            default:
                {
                    break;
                }

        }
        m_dMoveParam = new MoveParam();
        // The target yaw starts equal to the current yaw, so there is no turn to perform at
        // creation.
        m_dMoveParam.SetDestRotation(player.transform.eulerAngles.y);
        m_pPlayerMoveMachine = new StateMachine<Player>(player);
		// Every player type gets MySteeringBehaviors, whatever its base type.
		steering = new MySteeringBehaviors (player);
    }

    /// <summary>
    /// Copies nothing: all fields keep their defaults, meaning null references and zero IDs.
    /// </summary>
    public PlayerData(PlayerData copy)
    {

    }
}
