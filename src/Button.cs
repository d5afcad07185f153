using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button : MonoBehaviour 
{
	public UIBasicSprite sprite; 
	public UIBasicSprite activeSprite;

	public MonoBehaviour script;
	public string method;

	public bool isCoroutine;

    UIWidget[] widgets;

	public bool callOnHold = false;
	public bool callOnDown = false;

	public bool isHoldCoroutine = false;
	public MonoBehaviour holdScript;
	public string holdMethod;

    // release
    public bool callFunctionOnRelease = false;
    public MonoBehaviour releaseScript;
    public string releaseMethod;
    public bool isReleaseCoroutine = false;

    private bool pressed = false;

    public bool affectSprites = true;

    List<Color> colours = new List<Color>();

	void Awake()
    {
        if (GetComponent<Collider>() == null)
        {
            DebugOnly.LogWarning("This script will not work without a collider - " + gameObject);
        }
        
        if (activeSprite != null)
		{
			activeSprite.enabled = false;
		}

        // Includes inactive children so colours can be cached and restored for widgets that are
        // hidden at this point.
        widgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; ++i)
        {
            colours.Add(widgets[i].color);
        }
    }

    void OnPress(bool isDown)
    {
        // don't do jack if the button is disabled
        if (!enabled)
            return;

         // listen for on hold
        if (callOnHold)
        {
            pressed = isDown;
        }

		if (activeSprite != null)
		{
			// if we are down modify sprite
			if (isDown)
            {
				activeSprite.enabled = true;
			}
            else
            {
				activeSprite.enabled = false;
			}
		}

        // if we are down modify sprite
        if (isDown)
        {
            // call on down
            if(callOnDown)
            {
                CallFunctionality();
            }
            
            // adjust colours
            if(affectSprites)
            {
                for (int i = 0; i < widgets.Length; ++i)
                {
                    // Darkens each widget by 0.2 per channel from the colour cached in Awake, so
                    // white becomes 0.8 grey. Alpha becomes 1 while pressed.
                    widgets[i].color = new Color(
                        colours[i].r - 0.2f,
                        colours[i].g - 0.2f,
                        colours[i].b - 0.2f);
                }
            }
        }
        // restore normal state when release
        else
        {
            // if we are a release call then do that
            if (callFunctionOnRelease)
            {
                CallReleaseFunctionality();
            }
            
            // set default colours
            for (int i = 0; i < widgets.Length; ++i)
            {
                // Restores the colours cached in Awake, not the colours the widgets had just
                // before the press.
                widgets[i].color = colours[i];
            }
        }
    }

    void OnClick()
    {
        // don't do jack if the button is disabled
        if (!enabled)
            return;
        
        // if we are not calling for hold functionality, call immediately
        if (!callOnDown && !callOnHold)
        {
            CallFunctionality();
        }
    }

	void CallFunctionality()
    {
        if (script != null)
        {
            if(isCoroutine)
            {
                script.StartCoroutine(method);
            }
            else
            {
                // inspect method information
                MethodInfo methodInfo = script.GetType().GetMethod(method);
                ParameterInfo[] parameterInfos = methodInfo != null ? methodInfo.GetParameters() : new ParameterInfo[0];
                // A public method whose first parameter is a GameObject receives this button's
                // object. Every other method goes through Invoke by name, which needs a
                // parameterless method.
                if (parameterInfos.Length > 0 && parameterInfos[0].ParameterType == typeof(GameObject))
                {
                    // invoke with game object
                    object[] args = { gameObject };
                    methodInfo.Invoke(script, args);
                }
                else
                {
                    // call function directly
                    script.Invoke(method, 0f); // no delay on button event
                }
                
            }
        }
        else 
        {
            if (!callOnDown || !callOnDown)
            {
                DebugOnly.LogWarning("Script cannot be null - " + gameObject);
            }
        }
    }

	void CallHoldFunctionality()
    {
        if (holdScript != null)
        {
            if (isHoldCoroutine)
            {
                holdScript.StartCoroutine(holdMethod);
            }
            else
            {
                holdScript.Invoke(holdMethod, 0f); // no delay on hold event
            }
        }
        else
        {
            DebugOnly.LogWarning("Script cannot be null - " + gameObject);
        }
    }

    void CallReleaseFunctionality()
    {
        if (releaseScript != null)
        {
            if (isReleaseCoroutine)
            {
                releaseScript.StartCoroutine(releaseMethod);
            }
            else
            {
                releaseScript.Invoke(releaseMethod, 0); // no delay on button event
            }
        }
        else
        {
            DebugOnly.LogWarning("Release script cannot be null - " + gameObject);
        }
    }

    // used to call functionality when held down
    void Update()
    {
        // pressed is set only when callOnHold is on, so a hold button calls its hold method once
        // per frame while down.
        if (pressed) 
        {
			CallHoldFunctionality();
        }
    }

    /// <summary>
    /// Sets the state of the button to enabled or disabled.
    /// </summary>
    /// <param name="enable">Enable.</param>
    public void SetEnabled(bool enable)
    {
        enabled = enable;

        // modify text
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (var label in labels)
        {
            Color col = label.color;
            // Greys out by alpha only: 0.5 when disabled, 1 when enabled.
            col.a = enable ? 1 : 0.5f;
            label.color = col;
        }

        // modify sprites
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        foreach (var sprite in sprites)
        {
            Color col = sprite.color;
            col.a = enable ? 1 : 0.5f;
            sprite.color = col;
        }
    }
}
