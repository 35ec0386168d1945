/// <summary>
/// 特效与它的碰撞体类型的对应.
/// </summary>
public static class EffectConvert
{
	/// <summary>
	/// Maps an effect to the collider type of the trigger it marks. The forest and the novice
	/// village each have a transmit effect and a door effect that share one collider type.
	/// </summary>
	public static ColliderType Effects2ColliderType(Effects effects)
	{
		switch (effects)
		{
			case Effects.MissionMainEffect:
				return ColliderType.MissionMainSender;
			case Effects.MissionBranchEffect:
				return ColliderType.MissionBranchSender;
			case Effects.ShootPracticeEffect:
				return ColliderType.ShootingPractice;
			case Effects.QuickDrawEffect:
				return ColliderType.QuickDraw;
			case Effects.HorseRideEffect:
				return ColliderType.HorseRide;
			case Effects.DartEffect:
				return ColliderType.Dart;
			case Effects.TwentyOneEffect:
				return ColliderType.TwentyOne;
			case Effects.DestinationEffect:
				return ColliderType.DestinationArrive;
			case Effects.SceneInOut_Bar_Door:
				return ColliderType.SceneInOut_Bar;
			case Effects.SceneInOut_Cell_Transmit:
				return ColliderType.SceneInOut_Cell;
			case Effects.SceneInOut_Canyon_Transmit:
				return ColliderType.SceneInOut_Canyon;
			case Effects.SceneInOut_Cemetery_Transmit:
				return ColliderType.SceneInOut_Cemetery;
			case Effects.SceneInOut_Forest_Transmit:
			case Effects.SceneInOut_Forest_Door:
				return ColliderType.SceneInOut_Forest;
			case Effects.SceneInOut_Mine_Door:
				return ColliderType.SceneInOut_Mine;
			case Effects.SceneInOut_NoviceVillage_Transmit:
			case Effects.SceneInOut_NoviceVillage_Door:
				return ColliderType.SceneInOut_NoviceVillage;
		}
		// Every effect not listed above maps to Null, so callers must expect it.
		return ColliderType.Null;
	}
}
