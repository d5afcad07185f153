/*
 * Pins a label over a game-world anchor in LateUpdate, converting the anchor's position through
 * viewport space into the HUD camera's world space.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TutorialLabel : MonoBehaviour 
{
	[HideInInspector]
	[SerializeField] private UILabel label;

	public Transform anchor;

	public Vector3 offset;

	public Camera hudCamera;
	public Camera gameCamera;

	public float timer;

	public GameObject arrow;

	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if (!label || !gameCamera || !hudCamera || !anchor)
		{ 
			return;
		}

		// Viewport coordinates mean the same for both cameras, so the anchor lines up on the HUD.
		Vector3 pos = gameCamera.WorldToViewportPoint(anchor.transform.position + offset);
		pos = hudCamera.ViewportToWorldPoint(pos);
		pos.z = 0;
		transform.position = pos;
	}
}
