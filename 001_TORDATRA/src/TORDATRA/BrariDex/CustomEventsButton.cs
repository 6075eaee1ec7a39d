/*
 * A UI Button that also raises inspector-assignable events when the left pointer button is pressed
 * and released, after the normal Button press handling has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	[AddComponentMenu("BrariDex/CustomEventsButton")]
	public class CustomEventsButton : Button
	{
		[SerializeField]
		private ButtonEvent _onPointerDown = new ButtonEvent();
		[SerializeField]
		private ButtonEvent _onPointerUp = new ButtonEvent();
		
		protected CustomEventsButton()
		{}
		
		public override void OnPointerDown(PointerEventData eventData)
		{
			// Base handling runs first, so the button's own press state updates even for right or
			// middle clicks that raise no custom event.
			base.OnPointerDown(eventData);
			
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}

			_onPointerDown.Invoke();
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}

			_onPointerUp.Invoke();
		}

		public ButtonEvent onPointerDown
		{
			get { return _onPointerDown; }
			set { _onPointerDown = value; }
		}

		public ButtonEvent onPointerUp
		{
			get { return _onPointerUp; }
			set { _onPointerUp = value; }
		}

        /// <summary>
        /// Parameterless UnityEvent subclass marked serializable so the inspector can show and
        /// store its listeners.
        /// </summary>
        [System.Serializable]
        public class ButtonEvent : UnityEvent
        {}
    }
}
