/*
 * Keeps a static reference to the latest instance and spawns smoke and fire particle clones at a
 * given position, each scheduled for destruction after its startLifetime.
 */
using UnityEngine;

public class SpecialEffectsHelper : MonoBehaviour
{
	// Singleton
	public static SpecialEffectsHelper Instance;

	// Prefabs
	public ParticleSystem smokeEffect;
	public ParticleSystem fireEffect;

	void Awake()
	{
		// Register the singleton
		if (Instance != null)
		{
			// After this error, the newer instance still replaces the earlier one.
			Debug.LogError("Multiple instances of SpecialEffectsHelper!");
		}
		Instance = this;
	}

	public void Explosion(Vector3 position)
	{

		instantiate(smokeEffect, position);

		instantiate(fireEffect, position);
	}

	private ParticleSystem instantiate(ParticleSystem prefab, Vector3 position)
	{
		ParticleSystem newParticleSystem = Instantiate(
			prefab,
			position,
			Quaternion.identity
			) as ParticleSystem;
		
		// Make sure it will be destroyed
		Destroy(
			newParticleSystem.gameObject,
			newParticleSystem.startLifetime
			);
		
		return newParticleSystem;

	}
}
