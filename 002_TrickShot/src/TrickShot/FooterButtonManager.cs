/*
 * Drives a footer of animated tab buttons and keeps it in step with a page scroller. Awake files
 * each active child's Animator under its FooterButtonScript index and routes that child's Button
 * click to OnButtonClicked. Clicks and the scroller's onElementFocused both reach RefreshFooter,
 * which fires Quit on the old selection and Enter on the new one. Awake, OnEnable and
 * ResetSelection instead queue one (index, trigger) pair, which LateUpdate applies once that
 * animator is active and then clears. LateUpdate also fetches the ScrollSnap from the PageManager
 * and subscribes RefreshFooter once it is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;

namespace TrickShot
{
    public class FooterButtonManager : MonoBehaviour
    {
        public static event Action<int> onFooterButtonClicked;
        [SerializeField]
        PageManager _pageManager;

        /// <summary>
        /// Animators by button index, not child order; gaps hold null, so every lookup checks the
        /// range and null.
        /// </summary>
        List<Animator> childrensListAnimator = new List<Animator>();
        int currentSelection;

        ScrollSnap _pageViewScroll;

		[SerializeField]
		CanvasGroup _canvasGroup;

		[SerializeField]
		int _initialySelectedIndex;

		[SerializeField]
		string _triggerEnter = "Enter";
		[SerializeField]
		string _triggerQuit = "Quit";

		#region cycle de vue
		private void Awake()
        {
			// Zero duration skips the loop: the footer becomes visible and interactive at once.
			StartCoroutine(LerpCanvas(1, 0));

			childrensListAnimator.Clear();

            Animator currentAnimator;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform curChild = transform.GetChild(i);
                FooterButtonScript _buttonScript = curChild.GetComponent<FooterButtonScript>();
                currentAnimator = curChild.GetComponent<Animator>();

                // Children missing a FooterButtonScript, Animator or Button-hosting setup are
                // skipped and get no click listener.
                if (curChild == null || _buttonScript == null || currentAnimator == null)
                    continue;
                //To add child to list and instantiate script info
                if (!curChild.gameObject.activeSelf)
                    continue;

                // Pads with null up to the button's index, e.g. scripts with indexes 0 and 3 give
                // [a0, null, null, a3].
                while (childrensListAnimator.Count <= _buttonScript.index)
                {
                    childrensListAnimator.Add(null);
                }

                //Nous donne les index dans la liste
                childrensListAnimator[_buttonScript.index] = currentAnimator;

                // The lambda captures the per-iteration _buttonScript, so each listener reports
                // its own button's index.
                curChild.GetComponent<Button>().onClick.AddListener(() => OnButtonClicked(_buttonScript.index));
            }

            // Queues an Enter trigger for the initial button; LateUpdate applies it once its
            // animator is active.
            currentSelection = _initialySelectedIndex;
            trigger = _triggerEnter;
			index = currentSelection;
		}

        /// <summary>
        /// Re-queues the initial Enter each time the footer is enabled, as Awake does.
        /// </summary>
        private void OnEnable()
        {
            currentSelection = _initialySelectedIndex;
			trigger = _triggerEnter;
			index = currentSelection;
        }
        #endregion

        /// <summary>
        /// When fading out, input is cut at the start; when fading in, it is restored only at the
        /// end. Alpha moves by frame time, and the last assignment lands on the exact target.
        /// </summary>
        IEnumerator LerpCanvas(float target, float durationToLerp)
		{
			if (target <= 0)
            {
				_canvasGroup.interactable = false;
				_canvasGroup.blocksRaycasts = false;
            }

			float current = _canvasGroup.alpha;
			float duration = durationToLerp;
			float t = 0;

			while(t < duration)
            {
				_canvasGroup.alpha = Mathf.Lerp(current, target, t / duration);
				t += Time.deltaTime;

				yield return null;
            }

			_canvasGroup.alpha = target;

			if (target >= 1)
            {
				_canvasGroup.interactable = true;
				_canvasGroup.blocksRaycasts = true;
			}

			yield return null;
		}

		/// <summary>
		/// The caller sets interactable now, but blocksRaycasts only turns on when the fade
		/// completes.
		/// </summary>
		public void Show(float duration)
		{
			if(_canvasGroup != null)
			{
				_canvasGroup.interactable = true;
				StartCoroutine(LerpCanvas(1, duration));
			}
		}

		public void Hide(float duration)
		{
			if (_canvasGroup != null)
			{
				_canvasGroup.interactable = false;
				StartCoroutine(LerpCanvas(0, duration));
			}
		}

		/// <summary>
		/// Queues Quit on the current button and sets the selection to -1, so the next
		/// RefreshFooter to any valid index counts as a change and skips its Quit step.
		/// </summary>
		public void ResetSelection()
		{
			trigger = _triggerQuit;
			index = currentSelection;
			currentSelection = -1;
		}

        /// <summary>
        /// Pending animator index for LateUpdate; -1 means nothing is queued.
        /// </summary>
        int index = -1;
        string trigger = "";

		private void LateUpdate()
        {
            if (_pageManager == null)
            {
                Debug.LogError("No _pageView");
            }
            else if (_pageViewScroll == null)
            {
                _pageViewScroll = _pageManager.GetScrollSnap();

                // Once found, the scroller stays cached, so this subscription happens a single
                // time.
                if (_pageViewScroll != null)
                {
                    _pageViewScroll.onElementFocused += RefreshFooter;
                }
                else
                {
                    Debug.LogError("No _pageViewScroll " + _pageViewScroll + " " + _pageManager);
                }
            }

            // A null padding slot at the index is passed by.
            if (0 <= index && index < childrensListAnimator.Count && childrensListAnimator[index] != null && childrensListAnimator[index].isActiveAndEnabled)
            {
				// Both triggers are reset first so a leftover one cannot fire after the queued
				// trigger.
				childrensListAnimator[index].ResetTrigger(_triggerEnter);
				childrensListAnimator[index].ResetTrigger(_triggerQuit);


				childrensListAnimator[index].SetTrigger(trigger);

                index = -1;
            }
        }

        /// <summary>
        /// The footer updates first, then the page is focused, then listeners are told of the
        /// click.
        /// </summary>
        public void OnButtonClicked(int positionInList)
        {
            RefreshFooter(positionInList);

            if (_pageManager != null)
                _pageManager.Focus(positionInList);
            else
            {
                Debug.LogError("No _pageView " + _pageManager);
            }

            if (onFooterButtonClicked != null)
                onFooterButtonClicked(positionInList);
        }

        void RefreshFooter(int positionInList)
        {
            // A repeat of the current position does nothing, so a click followed by the scroller's
            // own focus event does not retrigger the animators.
            if (currentSelection != positionInList)
            {
                //On check si l'élément est valide.
                if (currentSelection >= 0 && currentSelection < childrensListAnimator.Count && childrensListAnimator[currentSelection] != null)
                {
					childrensListAnimator[currentSelection].ResetTrigger(_triggerEnter);
					childrensListAnimator[currentSelection].ResetTrigger(_triggerQuit);
					childrensListAnimator[currentSelection].SetTrigger(_triggerQuit);
                }

                //Check si élément contenu dans grid layout ( peut etre negatif )
                if (positionInList >= 0 && positionInList < childrensListAnimator.Count && childrensListAnimator[positionInList] != null)
                {
					childrensListAnimator[positionInList].ResetTrigger(_triggerEnter);
					childrensListAnimator[positionInList].ResetTrigger(_triggerQuit);
					childrensListAnimator[positionInList].SetTrigger(_triggerEnter);
                }
                else
                {
                    // An invalid position is still stored as the selection below.
                    Debug.LogError("Position impossible : " + positionInList);
                }

                currentSelection = positionInList;
                // Drops any queued trigger so LateUpdate cannot override this refresh.
                index = -1;
            }
        }
    }
}
