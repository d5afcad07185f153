/*
 * Shows or hides its own GameObject according to whether a costume is unlocked, tracking either
 * the selected or the active costume from CostumeManager. When the tracked costume changes, it
 * moves its OnUnlocked subscription to the new costume and applies that costume's current lock
 * state at once.
 */
using UnityEngine;

public class CostumeVisibilityCheck : MonoBehaviour
{
    public enum CostumeType
    {
        Selected, Active
    }

    public enum Criteria
    {
        HideWhenUnlocked, ShowWhenUnlocked
    }

    public CostumeType _costumeType;
    public Criteria _criteria;

    private Costume _costume;

    // Use this for initialization
	void Start ()
    {
        if (_costumeType == CostumeType.Selected)
        {
            CostumeManager.OnSelectedCostumeChanged += OnCostumeChanged;
            OnCostumeChanged(CostumeManager.instance.GetSelectedCostume());
        }
        else if (_costumeType == CostumeType.Active)
        {
            CostumeManager.OnActiveCostumeChanged += OnCostumeChanged;
            OnCostumeChanged(CostumeManager.instance.GetActiveCostume());
        }
    }

    void OnDestroy()
    {
        // Both static events are removed whatever _costumeType is, because removing a handler that
        // was never added does nothing.
        CostumeManager.OnSelectedCostumeChanged -= OnCostumeChanged;
        CostumeManager.OnActiveCostumeChanged -= OnCostumeChanged;
        if (_costume != null)
        {
            _costume.OnUnlocked -= OnCostumeUnlocked;
        }
    }

    private void OnCostumeChanged(Costume costume)
    {
        // Skipping an unchanged costume keeps OnUnlocked from being subscribed twice to the same
        // costume.
        if (_costume != costume)
        {
            // stop listening to previous costume
            if(_costume != null)
            {
                _costume.OnUnlocked -= OnCostumeUnlocked;
            }

            _costume = costume;

            if (_costume != null)
            {
                _costume.OnUnlocked += OnCostumeUnlocked;
                OnCostumeUnlocked(_costume.IsUnlocked());
            }
            // if we are passed null, assume "unlocked" state
            else
            {
                // With ShowWhenUnlocked this makes the object active, and with HideWhenUnlocked it
                // hides it.
                OnCostumeUnlocked(true);
            }
        }
    }

    /// <summary>
    /// ShowWhenUnlocked makes the object active exactly when unlocked, and HideWhenUnlocked does
    /// the reverse, so under it a locked costume (false) gives active true.
    /// </summary>
    private void OnCostumeUnlocked(bool unlocked)
    {
        // if unlocked state is HideAfterUnlocked 
        bool active = (_criteria == Criteria.ShowWhenUnlocked) 
            ? unlocked 
            : !unlocked;
        
        // set whether object is inactive
        this.gameObject.SetActive(active);
    }
}
