/*
 * Switches a GameObject chosen by the SpecialEventDependent base on when it is activated and off
 * when it is unactivated.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class SpecialEventDependentObject : SpecialEventDependent<GameObject>
	{
		protected override void Activate(GameObject element)
		{
			element.SetActive(true);
		}

		protected override void Unactivate(GameObject element)
		{
			element.SetActive(false);
		}
	}
}
