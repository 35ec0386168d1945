/*
 * Defines six ordered values; Init comes first, so it is zero and the default.
 */
using UnityEngine;
using FiniteStateMachine;

namespace ZombiesStates {
	public enum AttackStates
	{
		Init,
		RunToAttackRange,
		ReadyToAttack,
		BeforeHit1,
		BeforeHit2,
		AfterHit
	};
}
