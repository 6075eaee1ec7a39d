using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace TORDATRA.BrariDex
{
	/// <summary>
	/// Only the last EventSystem to wake is controlled by the static methods.
	/// </summary>
	[RequireComponent(typeof(EventSystem))]
	public class StopInputs : MonoBehaviour 
	{

		static EventSystem thisEventsystem;

		public static System.Action<bool> onInputSystemChanged;

		void Awake(){
			thisEventsystem = GetComponent<EventSystem>();
		}
		/// <summary>
		/// Stops the input system.
		/// </summary>
		public static void StopInputSystem(){
			ChangeInputSystem(false);
		}

		/// <summary>
		/// Resumes the input system.
		/// </summary>
		public static void ResumeInputSystem(){
			ChangeInputSystem(true);
		}

		/// <summary>
		/// Change the input system state.
		/// </summary>
		/// <param name="eventChangeResume">If set to <c>true</c> event change resume.</param>
		private static void ChangeInputSystem(bool eventChangeResume){
			// Setting the current state again does nothing and raises no event.
			if(thisEventsystem.enabled == eventChangeResume){
				return;
			}

			Debug.Log((eventChangeResume ? "Resuming" : "Stopping") + " the event system");

			thisEventsystem.enabled = eventChangeResume;

			if (onInputSystemChanged != null) {
				onInputSystemChanged (eventChangeResume);
			}
		}
	}
}
