/// <summary>
/// Four unlock kinds for a skin: free, score, IAP, or either one.
/// </summary>
public enum SkinUnlockableType {
	Free,
	Score,
	IAP,
	ScoreOrIAP
}
