using UnityEngine;

public class CostumeWidget : MonoBehaviour
{
    public UIButton costumeButton;
    public UIWidget activeIcon;
    public UIWidget selectedIcon;

    public UIWidget lockedIcon;
    
    public Costume costume;

    // Use this for initialization
    void OnEnable ()
    {
        // get initial states
        SetCostumeActive(false);
        SetCostumeSelected(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetCostume(Costume costume)
    {
        // costume must not be null; its icon and unlock event are used directly.
        if (this.costume != null)
        {
            this.costume.OnUnlocked -= OnCostumeUnlocked;
        }
        this.costume = costume;
        
        // set the button icon
        costumeButton.normalSprite2D = costume.icon;

        // set the initial unlock state
        costume.OnUnlocked += OnCostumeUnlocked;
        // Called once now so the lock icon is right before any unlock event fires.
        OnCostumeUnlocked(costume.IsUnlocked());
    }

    public void SetCostumeActive(bool active)
    {
        activeIcon.enabled = active;
    }

    public void SetCostumeSelected(bool selected)
    {
        selectedIcon.enabled = selected;
    }

    private void OnCostumeUnlocked(bool isUnlocked)
    {
        // show lock icon when locked
        lockedIcon.enabled = !isUnlocked;
    }
}
