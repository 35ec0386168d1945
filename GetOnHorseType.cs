/// <summary>
/// Mount approaches numbered 0 to 4: out from back, left, right, back, own horse.
/// </summary>
public enum GetOnHorseType
{

	OutFromBack = 0,

	Horseleft = 1,

	HorseRight = 2,

	HorseBack = 3,

	SelfHorse = 4

}
