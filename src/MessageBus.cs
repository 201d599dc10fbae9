/*
 * Static pause event; dispatchOnPause notifies subscribers, and does nothing when none are
 * attached.
 */
using System;

public class MessageBus
{
	public static event System.Action<bool> onPause;
	
	public static void dispatchOnPause(bool isPause)
	{
		if(onPause != null)
		{
			onPause(isPause);
		}
	}
}
