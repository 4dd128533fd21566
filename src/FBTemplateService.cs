/*
 * Fetches the share text for a score through ServiceRunner. A valid answer is passed to the
 * success callback, and a malformed one is sent to the failure callback.
 */
using UnityEngine;
using System.Collections;

public delegate void FBTemplateServiceSuccessDelegate(string template);
public delegate void FBTemplateServiceFailureDelegate(string message);

/// <summary>
/// Gets the share text for a score: GET GATEWAY/FBTemplateGet?device=ID&amp;score=N answers {"template": text}.
/// </summary>
public class FBTemplateService {
	public void Request(int score, FBTemplateServiceSuccessDelegate success, FBTemplateServiceFailureDelegate failure) {
		ServiceRunner.Run<Hashtable>(ServiceRequest.FBTemplateGet, "?device=" + ServiceRunner.Escape(Configuration.DeviceId) + "&score=" + score, null, delegate(Hashtable answer) {
			string template = answer["template"] as string;
			// The `as string` cast yields null both when the key is missing and when the value is
			// not a string, so both cases fail with "no template".
			if (template == null) {
				failure("no template");
			} else {
				success(template);
			}
		}, failure.Invoke);
	}
}
