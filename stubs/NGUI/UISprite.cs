// Stand-in for NGUI: a widget showing an atlas sprite by name.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
