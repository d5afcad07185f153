/*
 * Data for one queued dialog: texts, icon, options, duration and result callback.
 */
using UnityEngine;
using System;

public class DialogDesc
{
	public string title;
	public string message;
	public Sprite icon;
	public Transform contents;
	public float duration;
	public string[] options;
	public Action<string> resultCallback;
}
