// Stand-in for NGUI: a widget showing a Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}
