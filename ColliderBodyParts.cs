/// <summary>
/// Hit regions Head, Body, BodyHead and Trunk, numbered 0 to 3.
/// </summary>
public enum ColliderBodyParts {

	Head,

	Body,

	BodyHead,

	Trunk
}
