/*
 * Optionally on Awake, walks every LocalizedText child, inactive ones included, and asks each
 * best-fit text's font to load the glyphs of its localized string at the maximum best-fit size.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class DynamicFontInitializer : MonoBehaviour
	{
		[SerializeField]
		private bool _preAllocateOnAwake;
		
		protected virtual void Awake () 
		{
			if (_preAllocateOnAwake)
			{
				PreAllocate();
			}
		}

		public virtual void PreAllocate()
		{
			var localizedTexts = GetComponentsInChildren<LocalizedText>(true);

			if (localizedTexts == null)
			{
				return;
			}

			// Texts without best fit are skipped.
			foreach (LocalizedText t in localizedTexts)
			{
				if (t.resizeTextForBestFit)
				{
					// Cache font charactes before initializing the text in order to reduce flick
					t.font.RequestCharactersInTexture(t.GetLocalizedString(), t.resizeTextMaxSize, t.fontStyle);
				}
			}
		}
	}
}
