/*
 * Shows pop-up dialogs one at a time from a first-in, first-out queue. ShowPopUpDialog only
 * enqueues, and Update starts the next dialog whenever none is active. OnShowComplete clears
 * isShowing, after which the auto-dismiss timer runs. An option press or a timeout starts the hide
 * animation and records the chosen text. OnHideComplete then hands that text to the dialog's
 * resultCallback and frees the slot for the next queued dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour 
{
	public static DialogManager instance;

	public Camera dialogCamera;

	public Animator animator;

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UI2DSprite icon;
    public Transform contentsRoot;

	public GameObject panel;

	public UILabel[] optionLabels;
	public GameObject[] optionButtons;
	public GameObject optionsBackground;

	private List<DialogDesc> queue = new List<DialogDesc>();

	private float timer;
	private bool isShowing;
	private bool isHiding;
	private string lastResult;

	// re-orders button locations for indexed based on content size:
	// 1 -> center
	// 2 -> first and third
	// else -> as is
	private int[] optionIndices;

	private DialogDesc activeDesc;


	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Runs the hide cleanup once so the panel and camera start off. activeDesc is null here,
		// so no callback fires.
		OnHideComplete();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (activeDesc == null && queue.Count > 0)
		{
			DialogDesc desc = queue[0];
			queue.RemoveAt(0);
			ShowPopUpDialogInternal(desc);
		}
		else if (activeDesc != null && !isShowing && !isHiding)
		{
			timer += Time.deltaTime;

			// A duration of zero or less disables auto-dismiss. A timeout reports option -1, which
			// gives an empty result.
			if (activeDesc.duration > 0.0f && timer > activeDesc.duration)
			{
				OnOption(-1);
			}
		}
	}

	public void ShowPopUpDialog(DialogDesc desc)
	{
		queue.Add(desc);
	}

	private void ShowPopUpDialogInternal(DialogDesc desc)
	{
		panel.SetActive(true);
		dialogCamera.enabled = true;
	
		activeDesc = desc;
		timer = 0.0f;
		isShowing = true;

		animator.SetBool("Show", true);

		if (icon)
		{
			icon.sprite2D = desc.icon;
		}

		if (titleLabel)
		{
			titleLabel.text = desc.title;
		}

		if (messageLabel)
		{
			Vector3 localPos = messageLabel.transform.localPosition;
			if (icon && desc.icon)
			{
				localPos.x = icon.width * 0.5f;
			}
			else
			{
				localPos.x = 0.0f;
			}
			messageLabel.transform.localPosition = localPos;
			messageLabel.text = desc.message;
		}

        if (optionsBackground)
        {
            optionsBackground.SetActive(desc.options != null && desc.options.Length > 0);
        }

		optionIndices = null;

		// Maps each option position to a button slot: one option uses the middle button 1, two
		// options use buttons 0 and 2, and three or more map straight across.
		if (desc.options != null)
		{
			switch (desc.options.Length)
			{
				case 0:
				case 1:
				optionIndices = new int[] {1};
				break;
				
				case 2:
				optionIndices = new int[] {0,2};
				break;	

				default:
				optionIndices = new int[desc.options.Length];
				for (int i = 0; i < desc.options.Length; ++i)
				{
					optionIndices[i] = i;	
				}
				break;
			}
		}

		for (int i = 0; i < optionButtons.Length; ++i)
		{
			optionButtons[i].SetActive(false);
		}

		if (desc.options != null)
		{
			for (int i = 0; i < desc.options.Length; ++i)
			{
				int buttonIndex = optionIndices[i];
				optionButtons[buttonIndex].SetActive(true);

				if (optionLabels[buttonIndex])
				{
					optionLabels[buttonIndex].text = desc.options[i];
				}
			}
		}
	}

	public void OnShowComplete()
	{
		isShowing = false;
	}
	
	private void Hide()
	{
		animator.SetBool("Show", false);
		isHiding = true;
	}

	public void OnHideComplete()
	{
		if (activeDesc != null && activeDesc.resultCallback != null)
		{
			activeDesc.resultCallback(lastResult);
		}

		dialogCamera.enabled = false;
		panel.SetActive(false);
		activeDesc = null;
		isHiding = false;
	}

	public void OnOption1()
	{
		OnOption(0);
	}

	public void OnOption2()
	{
		OnOption(1);
	}

	public void OnOption3()
	{
		OnOption(2);
	}

	private void OnOption(int ix)
	{
		if (ix >= 0)
		{
			// Converts the pressed button slot back to an option index. For example, with two
			// options OnOption3 passes 2, which is found at position 1, so options[1] is returned.
			ix = Array.FindIndex(optionIndices, ((i) => i == ix));
		}
		Hide();

		string result = string.Empty;
		if (activeDesc.options != null && ix >= 0 && ix < activeDesc.options.Length)
		{
			result = activeDesc.options[ix];
		}

		DebugOnly.Log("Dialog Option Selected " + ix + ":" + result);
		// Stored for OnHideComplete, which runs after the hide animation and passes it to
		// resultCallback.
		lastResult = result;
	}
}
