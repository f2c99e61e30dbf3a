/*
 * Shows a muzzle flash by enabling the renderer with a random brightness and rotation. Update then
 * fades the flash in real time and spins it until it vanishes.
 */
using UnityEngine;

public class MuzzleFlash : RealTimeScale
{
	private Material _mat;
	bool firing = false;

	public Color tintColor = Color.gray;
	public float fadeSpeed = 15f;
	
	ParticleEmitter emitter;
	
	Material mat
	{
		get
		{
			if (_mat == null)
			{
				// The renderer's material is fetched on first use and cached.
				_mat = gameObject.renderer.material;
			}
			return _mat;
		}
		set
		{
			_mat = value;
		}
	}

	public virtual void Awake()
	{
		mat = gameObject.renderer.material;
		mat.SetColor("_TintColor", tintColor);
		gameObject.renderer.enabled = false;
	}
	
	public virtual void Update()
	{
		float deltaTime = UpdateRealTimeDelta();
		if (firing)
		{
			float valueTemp = tintColor.b;
			// Only the blue channel drives the fade, with red and green at 1.2× of it. At 15 per
			// second, a flash starting near 1 lasts about 0.07 s.
			valueTemp -= fadeSpeed * deltaTime;
			if (valueTemp <= 0.0f)
			{
				gameObject.renderer.enabled = false;
				firing = false;
			}
			else
			{
				tintColor = new Color(valueTemp * 1.2f, valueTemp * 1.2f, valueTemp, 1);
				mat.SetColor("_TintColor", tintColor);
				Vector3 anglesTemp = transform.localEulerAngles;
				// The spin uses scaled Time.deltaTime, while the fade uses real time.
				anglesTemp.z += Time.deltaTime * 200;
				transform.localEulerAngles = anglesTemp;
			}
		}
	}
	
	public virtual void SetFire()
	{
		firing = true;
		Vector3 anglesTemp = transform.localEulerAngles;
		anglesTemp.z += Time.deltaTime * 1000;
		anglesTemp.z = Random.Range(0.0f, 360.0f);
		transform.localEulerAngles = anglesTemp;
		float valueTemp = Random.Range(0.8f, 1.2f);
		tintColor = new Color(valueTemp * 1.2f, valueTemp * 1.2f, valueTemp, 1);
		mat.SetColor("_TintColor", tintColor);
		gameObject.renderer.enabled = true;
	}
	
	public virtual void Hide()
	{
		gameObject.renderer.enabled = false;
	}
}
