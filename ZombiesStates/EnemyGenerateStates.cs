/*
 * Has the same names and values as OgreStates.EnemyGenerateStates, but is a separate type.
 */
using UnityEngine;
using FiniteStateMachine;

namespace ZombiesStates {
	public enum EnemyGenerateStates
	{
		Init,
		Waittime,
		Finished
	};
}
