/*
 * Button that plays its click sound and then opens the store page through ViralityManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class RateButton : ButtonController 
	{
		protected override void Awake ()
		{
			base.Awake ();

			_button.onClick.AddListener(ViralityManager.instance.OpenStorePage);
		}
	}
}
