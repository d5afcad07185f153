/*
 * Lets touch code work with a mouse. Each query uses a real touch when one exists at that index;
 * otherwise the left mouse button stands in.
 */
using UnityEngine;

public class InputHelper : MonoBehaviour {
    public static int touchCount {
        get { return GetTouchCount(); }
    }

    private static int GetTouchCount() {
        int result = Input.touchCount;
        // If the user isn't touching, then mouse is used instead.
        if ( result == 0 && Input.GetMouseButton(0) ) {
            result++;
        }

        return result;
    }

    public static TouchPhase GetTouchPhase(int index) {
        if (index < Input.touchCount) {
            return Input.GetTouch(index).phase;
        }

        // With no touch at the index, the press frame gives Began, the release frame gives Ended,
        // a held button gives Moved, and no button gives Stationary.
        TouchPhase result = TouchPhase.Stationary;

        if ( Input.GetMouseButtonDown(0) ) {
            result = TouchPhase.Began;
        } else if ( Input.GetMouseButtonUp(0) ) {
            result = TouchPhase.Ended;
        } else if ( Input.GetMouseButton(0) ) {
            result = TouchPhase.Moved;
        }
        return result;
    }

    public static Vector2 GetTouchPosition(int index) {
        // Every index past the real touches falls back to the mouse, and its Vector3 position
        // narrows to x and y.
        if ( index < Input.touchCount ) {
            return Input.GetTouch(index).position;
        }

        // If the user isn't interacting, then mouse is used instead.

        return Input.mousePosition;
    }
}
