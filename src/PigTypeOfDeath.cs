/// <summary>
/// Three causes of a pig's death: ravine fall, fire, or forced.
/// </summary>
public enum PigTypeOfDeath {
	FellRavine,
	FellFire,
	Forced
}
