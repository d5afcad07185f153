/*
 * Tags a background piece with its scenery and layer, and carries the scroll speeds and bounds
 * that BackgroundGenerator and BackgroundPool read and set.
 */
using UnityEngine;

public class BackgroundSection : MonoBehaviour
{

    public SceneryLayer sceneryLayer;
    public Scenery scenery;

    [HideInInspector]
    public Vector3 positionInPool;

    [HideInInspector]
    public float speed;

    public float ySpeed;

    public Bounds bounds;

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
