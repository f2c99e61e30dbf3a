/*
 * Replaces the renderer flash with particle bursts whose lifetimes follow the time scale.
 */
using UnityEngine;

public class MuzzleFlashParticles : MuzzleFlash
{
	public ParticleSystem[] particles;
	private float[] lifetimes;
	
	public MuzzleFlashParticles()
	{
	}

	/// <summary>
	/// Leaves out the base Awake, so the renderer and its material are not touched.
	/// </summary>
	public override void Awake()
	{
		lifetimes = new float[particles.Length];
		for (int i = 0; i < particles.Length; i++)
		{
			lifetimes[i] = particles[i].startLifetime;
		}
	}

	public override void Update()
	{

	}
	
	public override void SetFire()
	{
		for (int i = 0; i < particles.Length; i++)
		{
			// Lifetimes are scaled by timeScale, and the integer Random.Range emits 1 or 2
			// particles.
			particles[i].startLifetime = Time.timeScale * lifetimes[i];
			particles[i].Emit(Random.Range(1, 3));
		}
	}
	
	public override void Hide()
	{

	}
}
