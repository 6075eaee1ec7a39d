/*
 * Returns its particle system to a named pool after each enable, once the system's main duration
 * has passed in scaled time, so a pooled effect frees itself on every reuse.
 */
using System.Collections;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    [RequireComponent(typeof(ParticleSystem))]
    public class PoolableParticles : MonoBehaviour
    {
        [SerializeField] private string _poolName;

        private ParticleSystem _particles;

        private void Awake()
        {
            _particles = GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            StartCoroutine(Free());
        }

        private IEnumerator Free()
        {
            yield return new WaitForSeconds(_particles.main.duration);
            SingletonMB<PoolManager>.instance.FreeInstance(_particles, _poolName);
        }
    }
}
