/*
 * Slide-in message banner driven through static members. Awake copies the inspector positions, the
 * label and the object into statics, and the static ShowMessage coroutine, which the caller must
 * start, tweens the object in, waits, tweens it out and clears the text.
 */
using UnityEngine;
using System.Collections;

public class UIMessage : MonoBehaviour {
	
	public  Vector3 hiddenPosition;
	public Vector3 shownPosition;
		
	public UILabel messageLabel;
	public static  UILabel MessageLabel = null;
	
	private static Vector3 HiddenPosition;
	private static Vector3 ShownPosition;
	
	public static GameObject Obj;

	private static bool isMessageShowing;
		
	void Awake () {
		HiddenPosition = hiddenPosition;
		ShownPosition = shownPosition;
		MessageLabel = messageLabel;
		Obj = this.gameObject;
	}
	
	public static IEnumerator ShowMessage( string message, float time )
	{
		// One message at a time: a call made while a message is showing ends at once, and its text
		// is dropped, not queued.
		if(isMessageShowing) yield break;
		
		isMessageShowing = true;
		MessageLabel.text = message;
		iTween.MoveTo(Obj, iTween.Hash("position", ShownPosition,
									   "time", 0.5f, 
									   "islocal", true));
       
		yield return new WaitForSeconds(time);
		
		iTween.MoveTo(Obj, iTween.Hash("position", HiddenPosition,
									   "time", 0.5f,
									   "islocal", true));
		
		// Waits out the 0.5 s slide-out before clearing, so a full run lasts time + 0.5 seconds.
		yield return new WaitForSeconds(0.5f);
		MessageLabel.text = string.Empty;
		
		isMessageShowing = false;
	}
	
	public static void HideMessage()
	{
		iTween.MoveTo(Obj, iTween.Hash("position", HiddenPosition,
									   "time", 0.5f, 
									   "islocal", true));
		MessageLabel.text = string.Empty;
	}

	void OnClick()
	{
		HideMessage();
	}
}
