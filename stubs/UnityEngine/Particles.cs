// Stand-in for the Unity engine (UnityEngine): ParticleSystem, holding its particles and emission settings; nothing is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Unity's default start lifetime of a particle, in seconds.
		const float startLifetime = 5f;

		public bool enableEmission = true;
		public float emissionRate = 10f;
		// the particles it holds: a prefab's come with its copies
		[SerializeField]
		List<Particle> particles = new List<Particle>();

		public struct Particle
		{
			public float lifetime;
		}

		public int particleCount
		{
			get { return particles.Count; }
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++) particles.Add(new Particle { lifetime = startLifetime });
		}

		public void Clear()
		{
			particles.Clear();
		}

		// Copies the live particles into the array, as many as fit; returns how many.
		public int GetParticles(Particle[] particles)
		{
			int count = System.Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles.Clear();
			for (int i = 0; i < size; i++) this.particles.Add(particles[i]);
		}
	}
}
