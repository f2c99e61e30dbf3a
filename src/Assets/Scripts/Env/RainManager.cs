/*
 * Eases the rain audio pitch toward the current time scale at 0.5 per real second, never letting
 * the pitch fall below 0.1, so slow motion lowers the rain sound gradually.
 */
using UnityEngine;

public class RainManager : MonoBehaviour 
{
	Transform[] childTrans;	
	public AudioSource rainAudio;
	private float preTimeScale = 1;
	private Vector3 offset=Vector3.zero;
	void Awake()
	{
		childTrans=new Transform[transform.childCount];
		for (int i=0; i<transform.childCount; i++) {
			childTrans[i]=transform.GetChild(i);
		}
	}
	
	
	void Update () 
	{
		CheckTimeScale();
	}
	// 下雨音频程序
	void CheckTimeScale()
	{
		if (Time.timeScale < preTimeScale)
		{
			// For example, a time scale dropping from 1 to 0.2 lowers the pitch over 1.6 real
			// seconds, and the Max keeps it from passing the target.
			preTimeScale -= Time.unscaledDeltaTime * 0.5f;
			preTimeScale = Mathf.Max(preTimeScale, Time.timeScale);
			rainAudio.pitch = Mathf.Max(0.1f, preTimeScale);
		}
		else if (Time.timeScale > preTimeScale)
		{
			preTimeScale += Time.unscaledDeltaTime * 0.5f;
			preTimeScale = Mathf.Min(preTimeScale, Time.timeScale);
			rainAudio.pitch = Mathf.Max(0.1f, preTimeScale);
		}
	}
}
