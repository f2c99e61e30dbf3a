using System;
using System.Collections;
using System.Text;
using UnityEngine;

// One POST of a text (postStr) to the game's server; its answer goes to requestEnd, a failure to requestFailed.
public class WebTextRequestPost : MonoBehaviour
{
	public string url = string.Empty;
	public string postStr = string.Empty;
	public string text = string.Empty;
	public string error;

	private Action<WebTextRequestPost> requestEnd;
	private Action<WebTextRequestPost> requestFailed;

	public static WebTextRequestPost Request (string url, string postStr, Action<WebTextRequestPost> requestEnd, Action<WebTextRequestPost> requestFailed)
	{
		WebTextRequestPost request = new GameObject ("WebTextRequestPost").AddComponent<WebTextRequestPost> ();
		request.url = url;
		request.postStr = postStr;
		request.requestEnd = requestEnd;
		request.requestFailed = requestFailed;
		request.StartCoroutine (request.RequestRoutine ());
		return request;
	}

	private IEnumerator RequestRoutine ()
	{
		WWW www = new WWW (url, Encoding.UTF8.GetBytes (postStr));
		yield return www;

		text = www.text;
		error = www.error;

		Destroy (gameObject);
		Action<WebTextRequestPost> answer = error == null ? requestEnd : requestFailed;
		if (answer != null)
			answer (this);
	}
}
