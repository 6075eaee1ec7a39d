/*
 * Toggle button that shows and flips the global Vibration enabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

namespace TORDATRA.BrariDex
{
	public class ToggleVibrationButton : ToggleButton
	{
		protected override bool GetValue()
		{
			return Vibration.isEnabled;
		}

		protected override void OnToggle()
		{
			Vibration.Toggle();
		}
	}
}
