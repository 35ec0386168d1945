/*
 * Defines three values; Init is zero, so uninitialized fields of this type read Init.
 */
using UnityEngine;
using FiniteStateMachine;

namespace ZombiesStates {
	public enum DieStates
	{
		Init,
		PlayingDieAnimation,
		HasDisappeared
	};
}
