/*
 * Value holder for a notification's title, message and TimeSpan delay.
 */
using System;

namespace TORDATRA.BrariDex
{
	public struct NotificationJob
	{
		public string title;
		public string message;
		public TimeSpan delay;
	}
}
