// Stand-in for NGUI: a progress bar (value 0..1).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float value;
}
