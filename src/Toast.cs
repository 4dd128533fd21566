/*
 * Queues Notification instances and shows them one at a time. Each Message overload instantiates
 * and configures a notification right away, appends it and its optional delegate to two parallel
 * lists, then calls toastNext. When a notification's exit tween ends, it calls lastFinished, which
 * clears toasting and starts the next one.
 */
using UnityEngine;
using System.Collections;

public class Toast  
{
	public delegate void ToasMessageDelegate();
	
	/// <summary>
	/// toastNotifications and toastDelegates must stay in step: index 0 of each belongs to the next
	/// message, and null stands for no delegate.
	/// </summary>
	private System.Collections.ArrayList 	toastNotifications;
	private System.Collections.ArrayList 	toastDelegates;
	
	/// <summary>
	/// True from the moment a notification is displayed until lastFinished or destroyCurrent clears
	/// it.
	/// </summary>
	private bool							toasting;
	
	private Notification 					currentNotification;
	private ToasMessageDelegate				toastDelegate;

	private GameObject						_notificationPrefab;
	
	public Toast(GameObject notificationPrefab){
		_notificationPrefab = notificationPrefab;
		toastNotifications = new System.Collections.ArrayList();
		toastDelegates = new System.Collections.ArrayList();
	}
	
	public void Message(string msg, float duration)
	{
		toastNotifications.Add(createNotification(msg, duration, _notificationPrefab));
		toastDelegates.Add(null);
		this.toastNext();
	}
	
	public void Message(string msg, float duration, GameObject prefab)
	{
		toastNotifications.Add(createNotification(msg, duration, prefab));
		toastDelegates.Add(null);
		this.toastNext();
	}
	
	public void Message(string msg, float duration,	ToasMessageDelegate del)
	{
		toastNotifications.Add(createNotification(msg, duration, _notificationPrefab));
		toastDelegates.Add(del);
		this.toastNext();
	}
	
	public void Message(string msg, float duration,	GameObject prefab, ToasMessageDelegate del)
	{
		toastNotifications.Add(createNotification(msg, duration, prefab));
		toastDelegates.Add(del);
		this.toastNext();
	}

	public void Message(float duration, iTween.EaseType inEase, iTween.EaseType outEase,	GameObject prefab, ToasMessageDelegate del)
	{
		toastNotifications.Add(createNotification(duration, inEase, outEase, prefab));
		toastDelegates.Add(del);
		this.toastNext();
	}

	private Notification createNotification(string msg, float duration, GameObject prefab)
	{
		GameObject notificationObject = (GameObject) GameObject.Instantiate(prefab);
		Notification notification = (Notification) notificationObject.GetComponent(typeof(Notification));
		// Every notification calls back into this queue, so each one that finishes advances it.
		notification.configure(msg, duration, new Notification.NotificationFinishDelegate(this.lastFinished));
		
		return notification;	
	}
	
	private Notification createNotification(float duration, iTween.EaseType inEase, iTween.EaseType outEase, GameObject prefab)
	{
		GameObject notificationObject = (GameObject) GameObject.Instantiate(prefab);
		Notification notification = (Notification) notificationObject.GetComponent(typeof(Notification));
		notification.configure(duration, inEase, outEase, new Notification.NotificationFinishDelegate(this.lastFinished));
		
		return notification;	
	}
	
	
	private void toastNext()
	{
		// Does nothing while a notification is showing; queued messages wait for lastFinished.
		if (! toasting && toastNotifications.Count > 0)
		{
			this.toasting = true;
			currentNotification =  (Notification) this.toastNotifications[0];
			currentNotification.display();
			// Removed after display so index 0 moves on; the delegate list is shortened to match
			// below.
			this.toastNotifications.Remove(currentNotification);
			
			// The per-message delegate runs when its notification starts showing, not when it
			// ends.
			ToasMessageDelegate toastDel = (ToasMessageDelegate) this.toastDelegates[0];
			if (toastDel != null) 	toastDel();
			
			this.toastDelegates.RemoveAt(0);
		}
	}
	
	private void lastFinished()
	{
		this.toasting = false;
		this.toastNext();
	}
	
	public void destroyCurrent()
	{
		// Clears toasting without calling toastNext, so queued messages wait until the next
		// Message call.
		if (currentNotification != null)
		{
			currentNotification.destroyImmediate();
			currentNotification = null;
			this.toasting = false;
		}
	}
	
	/// <summary>
	/// Queued notifications are destroyed before the current one; destroyImmediate stops tweens, so
	/// no finish callback fires, and destroyCurrent lets the next message show.
	/// </summary>
	public void destroyAll() 
	{
		// count is read first because the list shrinks as index 0 is removed on each pass.
		int count = this.toastNotifications.Count;
		for(int i=0; i < count; i ++)
		{
			Notification notification = (Notification) this.toastNotifications[0];
			this.toastNotifications.Remove(notification);
			notification.destroyImmediate();
		}
		this.toastNotifications.Clear();
		this.toastNotifications = new System.Collections.ArrayList();

		this.toastDelegates.Clear();
		this.toastDelegates = new System.Collections.ArrayList();
			
		this.destroyCurrent();
	}
}
