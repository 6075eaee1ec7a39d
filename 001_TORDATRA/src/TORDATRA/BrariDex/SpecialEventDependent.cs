/*
 * Activates a default element, then pairs each listed event with the element at the same index. It
 * activates that element and deactivates the default when the event is current, and otherwise
 * deactivates the element.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex {

	public abstract class SpecialEventDependent<T> : MonoBehaviour {
		[SerializeField]
		private T defaultElement;

		[SerializeField]
		private List<SpecialEvent> specialEvents;
		[SerializeField]
		private List<T> relatedElements;

		protected abstract void Activate(T element);
		protected abstract void Unactivate(T element);

		void Awake() {
			Activate(defaultElement);
			for (int i = 0; i < specialEvents.Count; i++) {
				var se = specialEvents[i];
				// relatedElements must hold at least as many entries as specialEvents.
				var e = relatedElements[i];
				if (SpecialEventsManager.instance.currentEvent == se) {
					Activate(e);
					Unactivate(defaultElement);
				} else {
					Unactivate(e);
				}
			}
		}
	}
}
