/*
 * Base for a notice that shows text for a set duration and then hides. When it hides, it tells its
 * parent NoticeView so the next queued notice can start. Subclasses hook in through OnAwake,
 * OnShow and OnHide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
	[SerializeField]
	protected Text _text;

	[SerializeField]
	protected float _duration;

	[SerializeField]
	protected Animator _animator;

	protected NoticeView _noticeView;

	private void Awake()
	{
		_noticeView = GetComponentInParent<NoticeView>();
		OnAwake();
	}

	public void Show(string text)
	{
		_text.text = text;
		if (_animator != null)
		{
			// Restarting from the hidden state makes each show play its entrance again, even if
			// the previous one has not finished.
			_animator.Play("MissionNoticesHidden");
			_animator.SetBool("Show", true);
		}
		// A coroutine cannot start on an inactive object, so the notice hides at once and the
		// queue keeps moving.
		if (this.gameObject.activeInHierarchy)
		{
			StartCoroutine(DelayUntilHide());
		}
		else
		{
			Hide();
		}
		OnShow();
	}

	private IEnumerator DelayUntilHide()
	{
		yield return new WaitForSeconds(_duration);
		Hide();
	}

	private void Hide()
	{
		if (_animator != null)
		{
			_animator.SetBool("Show", false);
		}
		_noticeView.NotifyNoticeEnded();
		OnHide();
	}

	protected virtual void OnAwake() { }
	protected virtual void OnShow() { }
	protected virtual void OnHide() { }
}
