/*
 * Plain data for one notification: delay in seconds, repeat count, message text, id and type.
 */
using System;
using UnityEngine;

	public struct Notify
	{
		public int delaySeconds;
		public int repeatCount;
		public string alertMessage;
		public string notifId;
		public Notifications.Type type;
	}
