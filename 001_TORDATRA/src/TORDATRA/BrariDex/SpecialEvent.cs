/*
 * Describes a dated event: its target languages and regions, id, display name and gift reward,
 * plus a saved flag recording whether that gift was already offered. The start and end default to
 * the widest possible range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex {

	[CreateAssetMenu]
	public class SpecialEvent : ScriptableObject {
		[SerializeField]
		private UDateTime _startTime = DateTime.MinValue;
		[SerializeField]
		private UDateTime _endTime = DateTime.MaxValue;

		[SerializeField]
		private List<SystemLanguage> _languages = new List<SystemLanguage>();
		[SerializeField]
		private List<string> _regions = new List<string>();

		[SerializeField]
		private string _id;
		public string id { get { return _id; } }

		[SerializeField]
		private string _name;
		/// <summary>
		/// This hides the ScriptableObject's own name, so code that holds the asset as an Object
		/// still sees the asset name.
		/// </summary>
		public new string name { get { return _name; } }

		public DateTime startTime { get { return _startTime; } }
		public DateTime endTime { get { return _endTime; } }

		public List<SystemLanguage> languages { get { return _languages; } }
		public List<string> regions { get { return _regions; } }

		[SerializeField]
		private DailyGiftReward _gift;
		public DailyGiftReward gift { get { return _gift; } }



		private const string GIFT_OFFERED_KEY = "SpecialEventGiftOffered";
		/// <summary>
		/// There is one saved flag per event id, so events that share an id also share the flag.
		/// </summary>
		private string giftOfferedKey { get { return GIFT_OFFERED_KEY + "_" + id; } }
		public bool giftAlreadyOffered {
			get { return (PlayerPrefs.GetInt(giftOfferedKey, 0) > 0); }
			set { PlayerPrefs.SetInt(giftOfferedKey, value ? 1 : 0); }
		}
	}
}
