/*
 * Saves a screenshot to filename on start, at supersize times the screen resolution.
 */
using UnityEngine;

public class TakeScreengrab : MonoBehaviour
{
    public string filename = "grab.png";
    public int supersize = 1;

	void Start ()
    {
        Application.CaptureScreenshot(filename, supersize);
	}
}
