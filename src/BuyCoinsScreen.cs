using UnityEngine;

public class BuyCoinsScreen : MonoBehaviour
{
    public static BuyCoinsScreen instance;
    
    public Camera camera;

    public UISprite developmentCanvas;
    
    public CoinPackWidget[] coinPackWidgets;
    public string[] coinPackItemIds;
    
    private Animator animator;

    System.Action<bool> onHideCallback;
    
    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        // get initial state
        gameObject.SetActive(false);

        if (developmentCanvas != null)
        {
            developmentCanvas.enabled = false;
        }
    }

    void OnEnable()
    {
        // Fetched on every activation, because the screen is deactivated in Start and reactivated
        // in Show.
        animator = GetComponent<Animator>();
    }
    
	// Update is called once per frame
	void Update () 
    {
	}

    public void Show(System.Action<bool> onHideCallback)
    {
        // set active
        gameObject.SetActive(true);
        
        // snap to specified camera position
        transform.position = camera.transform.position;
        
        // save completion callback
        this.onHideCallback = onHideCallback;
        
        // update everything
        UpdateCoinPackWidgets();
    }
    
	// call this method from other scripts to close the screen
	public void Hide()
    {
        // If player hits back button while in the store, then close the store
        SoundManager.instance.Play(SoundManager.PoolType.UI, SoundType.Close);
        
        if (animator)
        {
            animator.SetBool("Show", false);
        }
        
		// notify completion callback
        if(onHideCallback != null)
        {
            // The callback runs right away with true and does not wait for the hide animation;
            // OnHideComplete does the actual deactivation.
            onHideCallback(true);
        }
	}
    
    public void OnHideComplete()
    {
        // move off screen, left of the camera
        Vector3 pos = camera.transform.position;
        // Moves the screen one camera width plus 100 to the left of the camera, which places it
        // off screen.
        pos.x -= camera.OrthographicBounds().size.x + 100;
        transform.position = pos;
        
        // set inactive
        gameObject.SetActive(false);
    }

    private void UpdateCoinPackWidgets()
    {
        for (int i = 0; i < coinPackWidgets.Length; ++i)
        {
            // set widget
            CoinPackWidget widget = coinPackWidgets[i];
            // Widgets beyond the list of ids are hidden, e.g. 4 widgets and 3 ids hide the fourth.
            if (i < coinPackItemIds.Length)
            {
                widget.gameObject.SetActive(true);
                widget.UpdateWithItemId(coinPackItemIds[i]);
            }
            else
            {
                widget.gameObject.SetActive(false);
            }
        }
    }

    public void OnBuyCoinPack(CoinPackWidget widget)
    {
        int itemIndex = System.Array.IndexOf(coinPackWidgets, widget);
        // Clicks from unknown or hidden widgets are ignored.
        if (itemIndex < 0 || itemIndex >= coinPackItemIds.Length)
            return;
        
        // call purchase
        string itemId = coinPackItemIds[itemIndex];
        if (InAppPurchaseManager.instance)
        {
            InAppPurchaseManager.instance.BuyItem(itemId, (res) => {

                // if result is successful
                if(res)
                {
                    // close screen when complete
                    Hide();
                }

            });
        }
    }
}
