/*
 * Button that plays the shared click sound and then calls OnBackButton on the serialized parent
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class BackButton : ButtonController
	{
		[SerializeField]
		protected View _parentView;

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(_parentView.OnBackButton);
		}
	}
}
