/// <summary>
/// Four special item kinds: Antifire, Wings, FatPig and Heart.
/// </summary>
public enum SpecialItemType {
	Antifire,
	Wings,
	FatPig,
	Heart
}
