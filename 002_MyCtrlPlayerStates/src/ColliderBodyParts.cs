public enum ColliderBodyParts {

	Head,

	Body
}
