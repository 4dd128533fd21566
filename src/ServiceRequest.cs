/// <summary>
/// Names the request each service passes to ServiceRunner.Run, eight values.
/// </summary>
public enum ServiceRequest {
	ScoreGet,
	ScorePost,
	BeesGet,
	Twitter,
	FBTemplateGet,
	ScoreSubmitMultiplayer,
	AdMobKeywords,
	Metrics,
	
}
