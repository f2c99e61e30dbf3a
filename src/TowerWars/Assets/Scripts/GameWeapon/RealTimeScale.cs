using UnityEngine;

// A script whose time runs on the real clock, so that the weapons, scopes, aim points and bullets keep their pace in
// the slow motion. timeScale scales that time for all of them: 0 holds them (the sniper's bullet camera).
public class RealTimeScale : MonoBehaviour
{
	public static float timeScale = 1f;

	private float lastRealTime;
	private int lastFrame = -1;

	// The real time since the last frame that called it, scaled by timeScale; 0 on a script's first frame, and after
	// frames without it (disabled or inactive), so that the time it was away is not counted.
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Time.frameCount == lastFrame + 1 ? now - lastRealTime : 0f;
		lastRealTime = now;
		lastFrame = Time.frameCount;
		return delta * timeScale;
	}
}
