/*
 * Base for the game's buttons: Awake wires the serialized Button to play the _soundName sound
 * effect, and Click fires the same onClick listeners from code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class ButtonController : MonoBehaviour
	{
		[SerializeField]
		protected Button _button;
		[SerializeField]
		protected string _soundName = "button";

		protected virtual void Awake()
		{
			_button.onClick.AddListener(() =>
			{
				SoundManager.instance.PlaySfx(_soundName);
			});
		}

		public void Click()
		{
			_button.onClick.Invoke();
		}
	}
}
