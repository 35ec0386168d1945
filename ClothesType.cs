/// <summary>
/// Clothing slots numbered Head 0, Body 1, Pants 2.
/// </summary>
public enum ClothesType {

	Head,
	Body,
	Pants,
}
