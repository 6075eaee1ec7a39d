/*
 * Abstract MonoBehaviour base; subclasses must handle 2D trigger entry.
 */
using UnityEngine;

namespace TORDATRA.BrariDex.Gameplay
{
	public abstract class Obstacle2D : MonoBehaviour
	{
		protected abstract void OnTriggerEnter2D (Collider2D collider);
	}
}
