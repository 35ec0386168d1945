/*
 * Defines three enum values; Init comes first, so it is zero and the default.
 */
using UnityEngine;
using FiniteStateMachine;

namespace OgreStates {
	public enum EnemyGenerateStates
	{
		Init,
		Waittime,
		Finished
	};
}
