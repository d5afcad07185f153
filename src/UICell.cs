/*
 * Base cell component holding a height value that each cell sets.
 */
using UnityEngine;

public class UICell : MonoBehaviour 
{
	public float cellHeight;
}
