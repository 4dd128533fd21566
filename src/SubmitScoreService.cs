using UnityEngine;
using System.Collections;

public delegate void SubmitScoreSuccessDelegate();
public delegate void SubmitScoreFailureDelegate(string message);

/// <summary>
/// Posts local scores: POST GATEWAY/ScorePost with form fields device and scores (a JSON list of
/// {name, score, date}); the server answers {"status": "ok", "count": n}.
/// </summary>
public class SubmitScoreService {
	public void Request(ArrayList scores, SubmitScoreSuccessDelegate success, SubmitScoreFailureDelegate failure) {
		// Only name, score and date are copied, so other keys in the stored score tables are not
		// sent.
		ArrayList sent = new ArrayList();
		foreach (Hashtable score in scores) {
			Hashtable item = new Hashtable();
			item["name"] = score["name"];
			item["score"] = score["score"];
			item["date"] = score["date"];
			sent.Add(item);
		}
		WWWForm form = new WWWForm();
		form.AddField("device", Configuration.DeviceId);
		form.AddField("scores", JSON.JsonEncode(sent));
		ServiceRunner.Run<Hashtable>(ServiceRequest.ScorePost, string.Empty, form, delegate(Hashtable answer) {
			// Anything other than exactly "ok", including a missing status, goes to failure; a
			// missing error concatenates as empty text.
			if ("ok".Equals(answer["status"])) {
				success();
			} else {
				failure("scores refused: " + answer["error"]);
			}
		}, failure.Invoke);
	}
}
