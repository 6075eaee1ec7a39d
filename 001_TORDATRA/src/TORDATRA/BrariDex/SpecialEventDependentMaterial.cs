/*
 * Applies the material chosen by the SpecialEventDependent base to this object's Renderer, and
 * does nothing when it is unactivated.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class SpecialEventDependentMaterial : SpecialEventDependent<Material>
	{
		private Renderer _renderer;

		/// <summary>
		/// Looks up the Renderer on first use and caches it.
		/// </summary>
		private Renderer renderer
		{
			get
			{
				if (_renderer == null)
				{
					_renderer = GetComponent<Renderer>();
				}

				return _renderer;
			}
		}

		protected override void Activate(Material element)
		{
			// Assigning sharedMaterial uses the given material directly rather than creating a
			// per-renderer copy.
			renderer.sharedMaterial = element;
		}

		protected override void Unactivate(Material element)
		{
			// for special event dependent material, there is nothing to disable
		}
	}
}
