/*
 * Button that plays its click sound and then opens the leaderboard through GameServicesManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class LeaderBoardButton : ButtonController 
	{
		protected override void Awake ()
		{
			base.Awake ();

			_button.onClick.AddListener(GameServicesManager.instance.OpenLeaderboard);
		}
	}
}
