using UnityEngine;

public class TotalCoinsLabelDisplay : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Removed in OnDestroy. The label stays blank until the first change arrives.
		UserManager.AddOnDollasChangedHandler(OnDollasChanged);
	}

	void OnDestroy()
	{
		UserManager.RemoveOnDollasChangedHandler(OnDollasChanged);
	}
	
	private void OnDollasChanged(int dollas) 
	{ 
		// get UILabel
		UILabel label = GetComponent<UILabel>();
		
		if (label != null)
		{
			label.text = dollas.ToString("n0");
		}
	}
}
