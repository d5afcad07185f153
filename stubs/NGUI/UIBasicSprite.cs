// Stand-in for NGUI: the base of the sprite and texture widgets.
public class UIBasicSprite : UIWidget
{
}
