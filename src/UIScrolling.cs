/*
 * Scrolls two widgets left at speed units per second while shouldScroll is set, wrapping each one
 * behind the other to form an endless strip.
 */
using UnityEngine;

public class UIScrolling : MonoBehaviour 
{
    public UIWidget image1;
    public UIWidget image2;
    public bool shouldScroll;
    public float speed = 10;

    void Update()
    {
        if (!shouldScroll) 
			return;

        image1.transform.Translate(Vector3.left * speed * Time.deltaTime);
        image2.transform.Translate(Vector3.left * speed * Time.deltaTime);

        // Once a widget has moved a full width past zero, it jumps to the other widget's right
        // edge. With widths of 100, image1 at -100 and image2 at 0, image1 moves to 100.
        if (image1.transform.localPosition.x <= -image1.width)
        {
            image1.transform.localPosition = new Vector3(image2.transform.localPosition.x + image2.width,
                                                          image1.transform.localPosition.y,
                                                          image1.transform.localPosition.z);
        }

        if (image2.transform.localPosition.x <= -image2.width)
        {
            image2.transform.localPosition = new Vector3(image1.transform.localPosition.x + image1.width,
                                                          image2.transform.localPosition.y,
                                                          image2.transform.localPosition.z);
        }
    }
}
