/*
 * Requests one global score list through ServiceRunner. The list kind is fixed when the object is
 * built.
 */
using UnityEngine;
using System.Collections;

public delegate void HighScoreSuccessDelegate(ArrayList scores);
public delegate void HighScoreFailureDelegate(string message);

/// <summary>
/// Gets a world list, best first: GET GATEWAY/ScoreGet?type=daily|weekly|alltime&amp;device=ID answers
/// [{name, score, country}].
/// </summary>
public class HighScoreService {
	public enum GlobalScoreType { daily, weekly, alltime }
	
	/// <summary>
	/// This is set only by the constructor, so one instance always asks for the same list kind.
	/// </summary>
	private GlobalScoreType type;
	
	public HighScoreService(GlobalScoreType type) {
		this.type = type;
	}
	
	public void Request(HighScoreSuccessDelegate success, HighScoreFailureDelegate failure) {
		// Concatenating the enum writes its member name, so alltime gives
		// "?type=alltime&device=…". Renaming a member changes the query sent.
		ServiceRunner.Run<ArrayList>(ServiceRequest.ScoreGet, "?type=" + type + "&device=" + ServiceRunner.Escape(Configuration.DeviceId), null,
			success.Invoke, failure.Invoke);
	}
}
