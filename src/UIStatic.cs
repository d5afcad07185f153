/*
 * Flickers the UITexture between static1 and static2 every 0.1 seconds. Each Swap sets both
 * textures in turn and then starts a new Swap by name, so the cycle keeps repeating.
 */
using UnityEngine;
using System.Collections;

public class UIStatic : MonoBehaviour {

	public Texture static1;
	public Texture static2;
	
	public UITexture currentTexture;
	
	void Start () {
		
		currentTexture = GetComponent<UITexture>();
		
		StartCoroutine("Swap");
	}
	
	IEnumerator Swap()
	{
		yield return new WaitForSeconds(0.1f);
		
		currentTexture.mainTexture = static1;
		
		yield return new WaitForSeconds(0.1f);
		
		currentTexture.mainTexture = static2;
		
		StartCoroutine("Swap");
		
	}
	
	
}
