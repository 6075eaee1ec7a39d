/*
 * At Start, picks the first configured special event that is running now and matches the device
 * language and region, and exposes it as currentEvent. If that event has a gift not yet offered, a
 * coroutine gives it once a gift popup exists and no other popup is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

namespace TORDATRA.BrariDex
{
	public class SpecialEventsManager : SingletonMB<SpecialEventsManager>
	{
		[SerializeField]
		private List<SpecialEvent> specialEvents;

		public SpecialEvent currentEvent
		{
			get;
			private set;
		}

		private void Start()
		{
			Debug.LogFormat("Language = {0} ; Region = {1} ; {2} ; {3}", 
			                Application.systemLanguage, RegionInfo.CurrentRegion.ThreeLetterISORegionName, RegionInfo.CurrentRegion.DisplayName, RegionInfo.CurrentRegion.Name);

			// List order is priority, since the first match wins; an empty languages or regions
			// list matches anything, and both time bounds are exclusive and use local time.
			foreach(SpecialEvent e in specialEvents)
			{
				if (DateTime.Now > e.startTime && DateTime.Now < e.endTime)
				{
					if (e.languages.Count == 0 ||e.languages.Contains(Application.systemLanguage))
					{
						if (e.regions.Count == 0 || e.regions.Contains(RegionInfo.CurrentRegion.ThreeLetterISORegionName))
						{
							currentEvent = e;
							break;
						}
					}
				}
			}

			if (currentEvent != null && currentEvent.gift != null && !currentEvent.giftAlreadyOffered)
			{
				StartCoroutine(ShowGiftWhenAvailable());
			}
		}

		IEnumerator ShowGiftWhenAvailable()
		{
			yield return new WaitUntil(() =>
			{
				return PopupView.GetPopup<SpecialEventGiftPopup>(true) != null && PopupView.currentPopup == null;
			});

			currentEvent.gift.GiveReward(0, 1);

			currentEvent.giftAlreadyOffered = true;
		}
	}
}
