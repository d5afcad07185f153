/*
 * Shows the cost of the currently selected costume in a UILabel, refreshing whenever
 * CostumeManager reports a new selection and unsubscribing when destroyed.
 */
using UnityEngine;

public class CostumeCostLabel : MonoBehaviour 
{
    private Costume _costume;
    private UILabel _label;
    
	// Use this for initialization
	void Start ()
    {
        _label = GetComponent<UILabel>();

        // register event and immediately call to update action
        CostumeManager.OnSelectedCostumeChanged += OnCostumeChanged;
        OnCostumeChanged(CostumeManager.instance.GetSelectedCostume());
	}

    void OnDestroy()
    {
        CostumeManager.OnSelectedCostumeChanged -= OnCostumeChanged;
    }

    private void OnCostumeChanged(Costume costume)
    {
        // A repeat of the same costume does nothing, and a null costume is stored but leaves the
        // label showing the last cost.
        if (_costume != costume)
        {
            _costume = costume;

            // update button
            if(_costume != null)
            {
                // The n0 numeric format groups thousands and drops decimals, so 12500 shows as
                // 12,500 under a comma culture.
                _label.text = costume.Cost.ToString("n0");
            }
        }
    }
}
