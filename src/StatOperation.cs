/// <summary>
/// Operations passed to updateStat; StoreUI adds purchased hearts with add.
/// </summary>
public enum StatOperation {
	add,
	subtract,
	greater,
	minor,
	set,
	greaterorequal,
	minororequal
}
