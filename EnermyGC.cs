/*
 * Recycles defeated enemies and their weapons. EnemyGC stops animation, destroys the shadow, then
 * branches on model type. Cowboy and Horse bodies are destroyed, while NPC and animal bodies go
 * through GameObjectGC into a pool keyed by a config string. Guns and knives go into pools keyed
 * by their IDs. Pooled objects are deactivated and parented under this component. The Get methods
 * hand them back active, or every return is destroyed instead when
 * GameSystemSetting.ShouldDestroyImmediate() is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnermyGC : MonoInstance<EnermyGC>
{
	public static EnermyGC Instance {
		get {
			return MonoInstance<EnermyGC>.instance;
		}
		set {
			MonoInstance<EnermyGC>.instance = value;
		}
	}

	/// <summary>
	/// Body pool keyed by the string from CharacterGenerate.GetCommonCharacterConfig; each list
	/// holds inactive objects in the order they were returned.
	/// </summary>
	private Dictionary<string, List<GameObject>> listGameObjects = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Weapon pools keyed by the weapon ID from the player data; a key's list stays in the
	/// dictionary after it is drained.
	/// </summary>
	private Dictionary<int, List<GameObject>> listGun = new Dictionary<int, List<GameObject>>();
	private Dictionary<int, List<GameObject>> listKnife = new Dictionary<int, List<GameObject>>();

	/// <summary>
	/// Checks both the key and the count, because a drained list is kept rather than removed.
	/// </summary>
	public bool GameObjectHas(string name)
	{
		return listGameObjects.ContainsKey(name) && listGameObjects[name].Count > 0;
	}

	/// <summary>
	/// Does no checks of its own: an unknown name throws KeyNotFoundException and an empty list
	/// throws ArgumentOutOfRangeException, so call GameObjectHas first. The object is still
	/// parented under this pool when returned.
	/// </summary>
	public GameObject GameObjectGet(string name)
	{
		// Index 0 is the oldest returned object, so the pool is first-in, first-out.
		GameObject gameObject = listGameObjects[name][0];
		listGameObjects[name].RemoveAt(0);

		gameObject.SetActiveRecursively(true);
		return gameObject;
	}

	public GameObject GunGet(int ID)
	{
		return PoolGet(listGun, ID);
	}

	public GameObject KnifeGet(int ID)
	{
		return PoolGet(listKnife, ID);
	}

	//池里没有时返回null
	private GameObject PoolGet(Dictionary<int, List<GameObject>> list, int ID)
	{
		// Unlike GameObjectGet, a missing ID or an empty list yields null instead of throwing.
		if (!list.ContainsKey(ID) || list[ID].Count == 0)
		{
			return null;
		}

		GameObject gameObject = list[ID][0];
		list[ID].RemoveAt(0);

		gameObject.SetActiveRecursively(true);
		return gameObject;
	}

	public void EnemyGC(Player player)
	{
		if (player.animationCtrl != null)
		{
			player.animationCtrl.StopAllAnimation();
		}

		if (player.Shadow != null)
		{
			Destroy(player.Shadow);
		}

		// Model type picks the fate: Cowboy and Horse bodies are destroyed, and the NPC and animal
		// types are pooled under a config string.
		switch (player.m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Cowboy:
			{
				GameCtrl.GetInstance().m_pEnemyFactory.DeletePlayerBase(player.m_player);

				player.gameObject.SetActiveRecursively(false);

				// All three gun slots share the pool for the one gunID. Clearing each field stops
				// the player from keeping a reference to a pooled object.
				if (player.gunL != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunL);

					player.gunL = null;
				}

				if (player.gunR != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunR);

					player.gunR = null;
				}

				if (player.gunM != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunM);

					player.gunM = null;
				}

				if (player.knife != null)
				{
					KnifeGC(player.m_dPlayerData.knifeID, player.knife);

					player.knife = null;
				}

				// GunGC and KnifeGC have already either destroyed the weapons or moved them under
				// this object, so destroying the body does not take pooled weapons with it.
				Destroy(player.gameObject);
			}
				break;
			case ModelBonesType.NPC:
			{
				if (player.gunL != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunL);

					player.gunL = null;
				}

				if (player.gunR != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunR);

					player.gunR = null;
				}

				if (player.gunM != null)
				{
					GunGC(player.m_dPlayerData.gunID, player.gunM);

					player.gunM = null;
				}

				if (player.knife != null)
				{
					KnifeGC(player.m_dPlayerData.knifeID, player.knife);
					
					player.knife = null;

					GameCtrl.GetInstance().m_pEnemyFactory.DeletePlayerBase(player.m_player);
				}

				// The pool key comes from the AI data's animalType, not from modelType, so
				// different model types can share a pool when their configs match.
				string config = CharacterGenerate.GetCommonCharacterConfig(player.m_player.m_dPlayerBaseData.m_dAIdata.animalType);

				GameObjectGC(config, player);
			}
				break;
			case ModelBonesType.Horse:
			{
				GameCtrl.GetInstance().m_pEnemyFactory.DeletePlayerBase(player.m_player);

				player.gameObject.SetActiveRecursively(false);
				Destroy(player.gameObject);
			}
				break;
			
			case ModelBonesType.Lady:
			case ModelBonesType.Zombies:
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Fox:
			{
				string config = CharacterGenerate.GetCommonCharacterConfig(player.m_player.m_dPlayerBaseData.m_dAIdata.animalType);

				GameObjectGC(config, player);
			}
				break;
		}
	}

	/// <summary>
	/// Deactivates the body and reparents it here before deciding between destroying it and pooling
	/// it, so the setting is read again on each call.
	/// </summary>
	private void GameObjectGC(string config, Player player)
	{
		switch (player.m_player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Cowboy:
			{
				GameCtrl.GetInstance().m_pEnemyFactory.DeletePlayerBase(player.m_player);

				player.gameObject.SetActiveRecursively(false);
				player.transform.parent = transform;

				if (GameSystemSetting.ShouldDestroyImmediate())
				{
					Destroy(player.gameObject);
				}
				else
				{
					if (!listGameObjects.ContainsKey(config))
					{
						listGameObjects.Add(config, new List<GameObject>());
					}

					listGameObjects[config].Add(player.gameObject);
				}
			}
				break;
			case ModelBonesType.Horse:
			{

			}
				break;

			case ModelBonesType.NPC:
			case ModelBonesType.Lady:
			case ModelBonesType.Zombies:
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Fox:
			{
				GameCtrl.GetInstance().m_pEnemyFactory.DeletePlayerBase(player.m_player);

				GameObject obj = player.gameObject;

				obj.SetActiveRecursively(false);
				obj.transform.parent = transform;

				if (GameSystemSetting.ShouldDestroyImmediate())
				{
					Destroy(player.gameObject);
				}
				else
				{
					// The list for a config is created on the first return of that config.
					if (!listGameObjects.ContainsKey(config))
					{
						listGameObjects.Add(config, new List<GameObject>());
					}

					listGameObjects[config].Add(obj);
				}
			}
				break;
		}
	}

	private void GunGC(int ID, GameObject gunObject)
	{
		// In destroy mode the object is destroyed without being deactivated or reparented.
		if (GameSystemSetting.ShouldDestroyImmediate())
		{
			Destroy(gunObject);
		}
		else
		{
			gunObject.SetActiveRecursively(false);
			gunObject.transform.parent = transform;

			if (!listGun.ContainsKey(ID))
			{
				listGun.Add(ID, new List<GameObject>());
			}

			// Appending at the end while PoolGet takes from index 0 keeps the order first-in,
			// first-out.
			listGun[ID].Add(gunObject);
		}
	}

	/// <summary>
	/// Mirrors GunGC but files into listKnife.
	/// </summary>
	private void KnifeGC(int ID, GameObject gunObject)
	{
		if (GameSystemSetting.ShouldDestroyImmediate())
		{
			Destroy(gunObject);
		}
		else
		{
			gunObject.SetActiveRecursively(false);
			gunObject.transform.parent = transform;

			if (!listKnife.ContainsKey(ID))
			{
				listKnife.Add(ID, new List<GameObject>());
			}

			listKnife[ID].Add(gunObject);
		}
	}
}
