/*
 * Button that shares the current score through ViralityManager, reading the score at click time.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class ShareButton : ButtonController
	{
		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(() =>
			{
				ViralityManager.instance.Share(StatsManager.instance.currentScore);
			});
		}
	}
}
