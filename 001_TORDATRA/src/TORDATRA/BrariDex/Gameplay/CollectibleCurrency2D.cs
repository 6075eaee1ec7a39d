/*
 * Adds a currency amount when a player touches this object, through either 2D or 3D trigger
 * physics. Each collection raises the static onCollected event, plays the optional sound effect
 * and moves a pooled particle effect to the pickup's position. When an instance is enabled, its
 * sprite fades in over a tenth of a second. All instances share one particle pool name.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Gameplay
{
	public class CollectibleCurrency2D : Obstacle2D
	{
		public delegate void OnCollected(CollectibleCurrency2D collectible);
		public static event OnCollected onCollected;

		protected const string PARTICLES_POOL_NAME = "CollectibleParticles";

		[SerializeField]
		protected int _amount = 1;

		[SerializeField]
		protected bool _affectDisplayedCurrency = true;

		[SerializeField]
		protected string _sfxName;

		[SerializeField]
		protected ParticleSystem _particlesPrefab;

		[SerializeField]
		SpriteRenderer _spriteRenderer;

		/// <summary>
		/// Pre-creates five particle instances, and only when a prefab is assigned, so collecting
		/// does not instantiate them.
		/// </summary>
		void Awake()
		{
			if(_particlesPrefab != null)
				SingletonMB<PoolManager>.instance.CreatePool(PARTICLES_POOL_NAME, _particlesPrefab, 5);
		}

		protected override void OnTriggerEnter2D(Collider2D collider)
		{
			if(!collider.CompareTag("Player"))
				return;

			SingletonMB<StatsManager>.instance.AddCurrency(_amount, _affectDisplayedCurrency);

			if(onCollected != null)
				onCollected.Invoke(this);

			if(!string.IsNullOrEmpty(_sfxName))
				SingletonMB<SoundManager>.instance.PlaySfx(_sfxName, true, 1f, false);

			if(_particlesPrefab != null)
				SingletonMB<PoolManager>.instance.GetInstance<ParticleSystem>(PARTICLES_POOL_NAME).transform.position = transform.position;
		}

		/// <summary>
		/// The 3D path also accepts "Ball"-tagged colliders, which the 2D path ignores.
		/// </summary>
		protected virtual void OnTriggerEnter(Collider collider)
		{
			if(!collider.CompareTag("Player") && !collider.CompareTag("Ball"))
				return;

			SingletonMB<StatsManager>.instance.AddCurrency(_amount, _affectDisplayedCurrency);

			if(onCollected != null)
				onCollected.Invoke(this);

			if(!string.IsNullOrEmpty(_sfxName))
				SingletonMB<SoundManager>.instance.PlaySfx(_sfxName, true, 1f, false);

			if(_particlesPrefab != null)
				SingletonMB<PoolManager>.instance.GetInstance<ParticleSystem>(PARTICLES_POOL_NAME).transform.position = transform.position;
		}

		void OnEnable()
		{
			StartCoroutine(FadeIn());
		}

		/// <summary>
		/// Re-reads the renderer colour each frame so only alpha is overridden. The loop can stop
		/// short of t = 0.1, so alpha is forced to 1 afterwards.
		/// </summary>
		System.Collections.IEnumerator FadeIn()
		{
			var color = _spriteRenderer.color;

			for( float t = 0; t <= 0.1f; t += Time.deltaTime )
			{
				var a = Mathf.Lerp(0, 1, t / 0.1f);

				color = _spriteRenderer.color;
				color.a = a;

				_spriteRenderer.color = color;

				yield return null;
			}

			color.a = 1;
			_spriteRenderer.color = color;
		}
	}
}
