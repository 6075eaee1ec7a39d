/*
 * Shows notices one at a time. Each enqueued text waits in a first-in, first-out queue until the
 * notice being shown calls NotifyNoticeEnded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TORDATRA.BrariDex;

public sealed class NoticeView : View
{
	private struct NoticeJob
	{
		public Notice notice;
		public string text;
	}

	private bool _isShowingNotice;

	private Queue<NoticeJob> _queuedNotices = new Queue<NoticeJob>();

	public void EnqueueNotice(string text, Notice notice)
	{
		NoticeJob item = new NoticeJob
		{
			notice = notice,
			text = text
		};
		_queuedNotices.Enqueue(item);
		// While a notice is showing, the job just waits in the queue; otherwise it is shown right
		// away.
		if (!_isShowingNotice)
		{
			ProcessNotice();
		}
	}

	private bool ProcessNotice()
	{
		if (_queuedNotices.Count == 0)
		{
			return false;
		}
		_isShowingNotice = true;
		NoticeJob noticeJob = _queuedNotices.Dequeue();
		noticeJob.notice.Show(noticeJob.text);
		return true;
	}

	/// <summary>
	/// Called from Notice.Hide. It clears the flag and starts the next job, and the view stays idle
	/// when the queue is empty.
	/// </summary>
	public void NotifyNoticeEnded()
	{
		_isShowingNotice = false;
		ProcessNotice();
	}
}
