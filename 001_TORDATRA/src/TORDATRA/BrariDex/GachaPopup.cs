/*
 * Runs a gacha roll. SetParameters picks a tick count and gets a roll sequence from the skin
 * manager, and OnShow steps through that sequence in a coroutine. When auto-select is set, the
 * skin it lands on becomes the selected skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public abstract class GachaPopup : Popup
	{
		#region Properties
		[SerializeField]
		protected int _minTicks = 17;
		[SerializeField]
		protected int _maxTicks = 17;
		[SerializeField]
		protected bool _autoSelect = true;

		protected List<SkinData> _cachedGachaList = new List<SkinData>();

		protected IEnumerator<SkinData> _skinterator;
		protected int _currentTicks;

		#endregion Properties

		public virtual void SetParameters(SkinData unlockedSkin)
		{
			// The integer Random.Range excludes its upper bound, so the +1 makes the maximum
			// reachable. With both bounds set to 17, the count is always 17.
			_currentTicks = Random.Range(_minTicks, _maxTicks + 1);
			_skinterator = SkinManager.instance.RollGacha(unlockedSkin, _currentTicks, _cachedGachaList);
		}
		protected override void OnShow()
		{
			Canvas.ForceUpdateCanvases();
			 StartCoroutine(GachaAnim(_skinterator, _currentTicks));
		}
		protected virtual IEnumerator GachaAnim(IEnumerator<SkinData> skinIterator, int ticks)
		{
			for (int i = 0; i < ticks; i++)
			{
				skinIterator.MoveNext();
			}
			if (_autoSelect)
			{
				SkinManager.instance.SetSelectedSkin(skinIterator.Current);
			}

			_skinterator = null;
			yield return null;
		}

		
	}
}
