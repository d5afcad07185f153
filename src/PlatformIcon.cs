using UnityEngine;

public class PlatformIcon : MonoBehaviour 
{
	public UI2DSprite icon;
	public Sprite iOSSprite;
	public Sprite androidSprite;

	// Use this for initialization
	void Start () 
	{
		// The Android sprite is always used; iOSSprite is not read here.
		icon.sprite2D = androidSprite;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
