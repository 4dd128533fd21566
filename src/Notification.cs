/*
 * A GUIText notice that slides in, waits, slides out with iTween, then reports back through a
 * delegate and destroys its own GameObject. configure must be called before display, and the tween
 * chain runs display, OnFinishIn, OnFinishOut.
 */
using System;
using UnityEngine;
using System.Collections;

public class Notification : MonoBehaviour
{
	private 	GUIText gtext;
	private 	String	message;
	private 	float	duration;
	
	/// <summary>
	/// Static, so one colour applies to the font material of every notification.
	/// </summary>
	public static   Color   color = Configuration.RGBtoColor(255,255,255);
	
	public delegate void NotificationFinishDelegate();
	private NotificationFinishDelegate del;

	private iTween.EaseType	inEaseType;
	private iTween.EaseType outEaseType;
	
	public void configure(String message, float duration, NotificationFinishDelegate del){
		this.message = message;
		this.duration = duration;
		this.del = del;
		this.inEaseType = iTween.EaseType.easeOutCubic;	
		this.outEaseType = iTween.EaseType.easeInCubic;	
		// An empty message skips the GUIText lookup, so the easing-only overload never touches the
		// text component.
		if (message != String.Empty){
			gtext = (GUIText) this.gameObject.GetComponent(typeof(GUIText));
			gtext.text = message;
			gtext.font.material.color = color;
		}  
	}
	
	public void configure(float duration, iTween.EaseType inEase, iTween.EaseType outEase, NotificationFinishDelegate del){
		// Sets defaults through the text overload, then replaces both ease types.
		this.configure(String.Empty, duration, del);
		this.inEaseType = inEase;
		this.outEaseType = outEase;
	}
	
	public void display(){
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.5f);
		hash.Add("position", new Vector3(this.transform.position.x, 0.7f, this.transform.position.z));
		hash.Add("easetype", inEaseType);
		hash.Add("oncomplete", "OnFinishIn");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(this.gameObject, hash);
	}
	
	private void OnFinishIn()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.3f);
		// The delay is the configured duration, so the notice stays in view that long before it
		// leaves.
		hash.Add("delay", this.duration);
		hash.Add("x", this.transform.position.x);
		hash.Add("y", 1f);
		hash.Add("z", this.transform.position.z);
		hash.Add("easetype", outEaseType);
		hash.Add("oncomplete", "OnFinishOut");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(this.gameObject, hash);
	}
	
	private void OnFinishOut()
	{
		// The delegate is invoked with no null check, so configure must be given one.
		this.del();
		this.destroy();
	}
	
	private void destroy()
	{
		Destroy(this.gameObject);
	}
	
	public void destroyImmediate()
	{
		iTween.Stop(this.gameObject);
		this.destroy();
	}

}
