/*
 * Keeps one spawned bonus particle object in a static instance. EmitAt moves its particle system
 * to a position and emits one particle, and does nothing until Create has run.
 */
using UnityEngine;

public class TrackBonusParticles : MonoBehaviour {
	
	const string prefabPath = "Prefabs/BonusParticle";
	
	public static TrackBonusParticles instance;
	public ParticleSystem particles;
	
	public static void Create()
	{
		instance = CreationHelper.Spawn<TrackBonusParticles>(prefabPath, default(Vector3));
	}
	
	public static void EmitAt(Vector3 position)
	{
		if (instance)
		{
			instance.particles.transform.position = position;
			instance.particles.Emit(1);
		}
	}
}
