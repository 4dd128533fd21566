using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one request to the game server at Configuration.GATEWAY on the coroutine of its own
/// object, decodes the JSON answer and destroys the object when done.
/// </summary>
public class ServiceRunner : MonoBehaviour {
	
	/// <summary>
	/// GETs GATEWAY + request + query, or POSTs form there when form is not null. success gets the
	/// answer when it decodes to a T; no answer, an HTTP error or another answer calls failure.
	/// </summary>
	public static void Run<T>(ServiceRequest request, string query, WWWForm form, Action<T> success, Action<string> failure) where T : class {
		GameObject runnerObject = new GameObject("ServiceRunner");
		ServiceRunner runner = (ServiceRunner)runnerObject.AddComponent(typeof(ServiceRunner));
		runner.StartCoroutine(runner.run(Configuration.GATEWAY + request + query, form, success, failure));
	}
	
	private IEnumerator run<T>(string url, WWWForm form, Action<T> success, Action<string> failure) where T : class {
		WWW www = form == null ? new WWW(url) : new WWW(url, form);
		yield return www;
		Destroy(gameObject);
		
		if (www.error != null) {
			failure(www.error);
		} else {
			T answer = JSON.JsonDecode(www.text) as T;
			if (answer == null) {
				failure("bad answer from " + url);
			} else {
				success(answer);
			}
		}
	}
	
	public static string Escape(object value) {
		return Uri.EscapeDataString(value.ToString());
	}
}
