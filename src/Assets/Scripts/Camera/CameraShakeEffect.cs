using UnityEngine;

// Shakes its transform about the place it stands at: every forwardTime seconds (real time) it swings to the other side,
// up to (dx, dy, dz) away; acc is how fast the shake grows to its full size; after shakeTimes swings it stops
// (a negative count shakes until StopShake, which lets it die down over the given time).
public class CameraShakeEffect : MonoBehaviour
{
	private Vector3 origPos;
	private Vector3 range;
	private Vector3 fromOffset;
	private Vector3 toOffset;
	private float forwardTime;
	private float acc;
	private int shakeTimes;
	private float strength;
	private float stopTime;
	private float timer;
	private float side = 1f;
	private bool isShaking;

	public void SetOrig()
	{
		origPos = transform.localPosition;
	}

	public void StartShake(float dx, float dy, float dz, float forwardTime, float acc = 10f, int shakeTimes = -1)
	{
		if (!isShaking)
		{
			SetOrig();
			strength = 0f;
			fromOffset = Vector3.zero;
			toOffset = Vector3.zero;
		}
		range = new Vector3(dx, dy, dz);
		this.forwardTime = Mathf.Max(forwardTime, 0.001f);
		this.acc = acc;
		this.shakeTimes = shakeTimes;
		stopTime = 0f;
		timer = 0f;
		isShaking = true;
		NextSwing();
	}

	public void StopShake(float time = 0f)
	{
		if (time <= 0f)
		{
			EndShake();
		}
		else
		{
			stopTime = time;
		}
	}

	private void NextSwing()
	{
		side = -side;
		fromOffset = toOffset;
		toOffset = Vector3.Scale(range, new Vector3(Random.Range(0.5f, 1f), Random.Range(0.5f, 1f), Random.Range(0.5f, 1f))) * side;
	}

	private void EndShake()
	{
		if (isShaking)
		{
			isShaking = false;
			transform.localPosition = origPos;
		}
	}

	void Update()
	{
		if (!isShaking)
		{
			return;
		}
		float dt = Time.unscaledDeltaTime;
		if (stopTime > 0f)
		{
			strength -= dt / stopTime;
			if (strength <= 0f)
			{
				EndShake();
				return;
			}
		}
		else
		{
			strength = Mathf.Min(1f, strength + acc * dt);
		}
		timer += dt;
		while (timer >= forwardTime)
		{
			timer -= forwardTime;
			if (shakeTimes > 0 && --shakeTimes == 0)
			{
				EndShake();
				return;
			}
			NextSwing();
		}
		transform.localPosition = origPos + Vector3.Lerp(fromOffset, toOffset, timer / forwardTime) * strength;
	}
}
