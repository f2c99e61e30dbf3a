using System;
using System.Collections;
using UnityEngine;

// One GET of text from the game's server. The answer goes to requestEnd; a failed request, or a key the
// server keeps nothing for (it answers "null"), goes to requestFailed.
public class WebTextRequest : MonoBehaviour
{
	public string url = string.Empty;
	public string text = string.Empty;
	public string error;

	private Action<WebTextRequest> requestEnd;
	private Action<WebTextRequest> requestFailed;

	public static WebTextRequest Request (string url, Action<WebTextRequest> requestEnd, Action<WebTextRequest> requestFailed)
	{
		WebTextRequest request = new GameObject ("WebTextRequest").AddComponent<WebTextRequest> ();
		request.url = url;
		request.requestEnd = requestEnd;
		request.requestFailed = requestFailed;
		request.StartCoroutine (request.RequestRoutine ());
		return request;
	}

	private IEnumerator RequestRoutine ()
	{
		WWW www = new WWW (url);
		yield return www;

		text = www.text;
		error = www.error;
		if (error == null && text.StartsWith ("null"))
			error = "Nothing kept at " + url;

		Destroy (gameObject);
		Action<WebTextRequest> answer = error == null ? requestEnd : requestFailed;
		if (answer != null)
			answer (this);
	}
}
