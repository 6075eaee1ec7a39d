/*
 * Shows the stored best score each time the object is enabled, and can hide itself through an
 * optional CanvasGroup when that score is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public class BestScoreDisplay : MonoBehaviour
	{
		[SerializeField]
		private Text _text;
		[SerializeField]
		private bool _disableIfZero;

		private CanvasGroup _canvasGroup;

		protected virtual void OnEnable()
		{
			int bestScore = StatsManager.instance.bestScore;

			// With _disableIfZero set and a best score of 0, alpha drops to 0 and the text is
			// cleared; a score of 12 shows "12" at full alpha.
			if (_disableIfZero && bestScore == 0)
			{
				// The CanvasGroup is looked up lazily and may be absent, in which case only the
				// text changes.
				if (_canvasGroup == null)
				{
					_canvasGroup = GetComponent<CanvasGroup>();
				}
				
				if (_canvasGroup != null)
				{
					_canvasGroup.alpha = 0f;
				}
				
				_text.text = "";
			}
			else
			{
				if (_canvasGroup == null)
				{
					_canvasGroup = GetComponent<CanvasGroup>();
				}
				
				if (_canvasGroup != null)
				{
					_canvasGroup.alpha = 1f;
				}
				
				_text.text = bestScore.ToString();
			}
		}
	}
}
