/*
 * Sets a particle system's start color from the gradient chosen for the current special event,
 * using the system on the same GameObject, fetched once and cached.
 */
using UnityEngine;

namespace TORDATRA.BrariDex {
    public class SpecialEventDependantParticlesColor : SpecialEventDependent<ParticleSystem.MinMaxGradient> {
		private ParticleSystem _particleSystem;
		private new ParticleSystem particleSystem {
			get {
				if (_particleSystem == null) {
					_particleSystem = GetComponent<ParticleSystem>();
				}
				return _particleSystem;
			}
		}

        protected override void Activate(ParticleSystem.MinMaxGradient element) {
			var main = particleSystem.main;
			main.startColor = element;
        }

        protected override void Unactivate(ParticleSystem.MinMaxGradient element) {}
    }
}
