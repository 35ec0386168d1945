public enum DistanceUnit {

	// The unit in Pixels
	Pixels = 0,

	// The unit in Inches
	Inches = 1,

	// The unit in Centimeters
	Centimeters = 2,

}
