// Stand-in for NGUI: the base of every drawn widget (colour and size only; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}
