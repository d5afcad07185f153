using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ScoreLabel : MonoBehaviour 
{
	[SerializeField]
	[HideInInspector]
	private UILabel label;

	/// <summary>
	/// Set only when enabled, so the text shows the distance at the moment the label appears.
	/// </summary>
	void OnEnable()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}

		if (GameManager.instance)
		{
			label.text = GameManager.instance.totalDistance.ToString("n0") + "m";
		}
	}

	void OnDisable()
	{

	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
