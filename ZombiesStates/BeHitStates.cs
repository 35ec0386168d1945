/*
 * Defines four values; NULL comes first, so it is zero and the default.
 */
using UnityEngine;
using FiniteStateMachine;

namespace ZombiesStates {
	public enum BeHitStates
	{
		NULL,
		PlayingBeHitAni,
		AfterAniWaiting,
		FinishBeHit
	};
}
