using System.Collections;

public delegate void BeesServiceSuccessDelegate(ArrayList bees);
public delegate void BeesServiceFailureDelegate(string message);

/// <summary>
/// Loads the scores the bees race with: GET GATEWAY/BeesGet?device=ID answers [{name, score}].
/// </summary>
public class BeesLoadService {
	/// <summary>
	/// The device id is escaped before it goes into the query; the decoded list goes straight to
	/// success.
	/// </summary>
	public void Request(BeesServiceSuccessDelegate success, BeesServiceFailureDelegate failure) {
		ServiceRunner.Run<ArrayList>(ServiceRequest.BeesGet, "?device=" + ServiceRunner.Escape(Configuration.DeviceId), null,
			success.Invoke, failure.Invoke);
	}
}
