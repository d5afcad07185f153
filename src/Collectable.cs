/*
 * Implements a pickup that is collected once when the runner touches its trigger. Contact through
 * the runner's child named collider always collects; contact through any other runner collider
 * collects only while the magnet is on. Collecting disables the collider, sets the animator flags
 * and reports the type to GameManager. Reset restores the collider, the animator flag and the
 * position so the prop can be reused.
 */
using UnityEngine;

public class Collectable : MonoBehaviour, ILevelProp
{
	public CollectableType type;
    public bool isCollected = false;

    public bool affectedByMagnet = true;

    public GameObject main, background;

    public Animator animator;
    public Vector3 resetPosition;

    public virtual void Start()
	{   
        this.animator = GetComponent<Animator>();
        // Stores the spawn-time local position for Reset; Reset uses animator, so it has to run
        // after animator is fetched.
        this.resetPosition = transform.localPosition;
        this.Reset();
    }

    public void Activate()
    {
        
    }

    public void Reset()
    {
        this.isCollected = false;
        GetComponent<Collider2D>().enabled = true;
        animator.SetBool("Collected", false);
        transform.localPosition = resetPosition;
    }

    
    public void RecalculateTimeTillActivation()
    {
        
    }

    public virtual void Collect(TiplerController tipler)
    {
        // The flag makes repeated contacts report to GameManager only once until Reset runs.
        if (this.isCollected)
        {
            return;
        }

        this.isCollected = true;
        GetComponent<Collider2D>().enabled = false;

        animator.SetBool("Magnet", tipler.isMagnetOn);
        animator.SetBool("Collected", true);
        
        GameManager.instance.CollectableCollected(this.type);
    }

    public void CheckCollect(TiplerController tipler)
    {
        if (tipler != null)
        {
            if (tipler.isMagnetOn)
            {
                this.Collect(tipler);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        TiplerController tipler = other.GetComponentInParent<TiplerController>();
        // The child named "collider" collects; the runner's other colliders (the magnet) collect
        // only while the magnet is on.
        if (tipler != null && other.name == "collider")
        {
            this.Collect(tipler);
        }
        else
        {
            this.CheckCollect(tipler);
        }
    }
}
