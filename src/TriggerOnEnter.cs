/*
 * When a 2D trigger is entered by an object whose tag equals triggerTag, calls a named method on
 * the chosen MonoBehaviour, or on GameManager.instance, either as a coroutine or through Invoke.
 */
using UnityEngine;

using System.Runtime.Serialization.Formatters;

public class TriggerOnEnter : MonoBehaviour 
{
	public MonoBehaviour scriptWithMetod;
	public string mehodToInvoke;
	public bool startingCourotine;
	
	public string triggerTag;
	public enum Target { Script, GameManager };
	public Target targetType;

	// Use this for initialization
	void Start () 
    {
		// The GameManager target replaces any script assigned in the inspector, so
		// GameManager.instance must already exist when Start runs.
		if (targetType == Target.GameManager)
        {
			scriptWithMetod = GameManager.instance;
		}
        
		if (scriptWithMetod == null)
        {
			DebugOnly.LogError("Method caller empty on: " + gameObject.name);
		}
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == triggerTag)
        {
            if (startingCourotine)
            {
                scriptWithMetod.StartCoroutine(mehodToInvoke);
            }
            else
            {
                // Invoke finds the method by name, so it must take no parameters.
                scriptWithMetod.Invoke(mehodToInvoke, 0);
            }
        }
    }
}
