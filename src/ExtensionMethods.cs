/*
 * Small extension helpers for linear range remapping, joining list items into text, and building a
 * box that covers every sprite renderer under a game object, inactive ones included.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class ExtensionMethods {
    public static float Remap (this float value, float from1, float to1, float from2, float to2) {
        // The mapping is linear and unclamped: Remap(5, 0, 10, 100, 200) is halfway, so it gives
        // 150, and equal from1 and to1 divide by zero.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

	public static string ElementsToString<T> (this List<T> list) {
		string result = string.Empty;
		foreach (var item in list) {
			result += ", " + item.ToString ();
		}
		return result;
	}

	//fit to children
	public static Bounds GetBounds(this GameObject go)
	{
		Vector3 center = Vector3.zero;
		Vector3 min = new Vector3(System.Single.MaxValue, System.Single.MaxValue, System.Single.MaxValue);
		Vector3 max = new Vector3(System.Single.MinValue, System.Single.MinValue, System.Single.MinValue);

		SpriteRenderer[] rList = go.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (Renderer ren in rList)
		{
			min = Vector3.Min(min, ren.bounds.center);
			max = Vector3.Max(max, ren.bounds.center);
		}

		center = Vector3.Lerp(min, max, 0.5f);


		// The zero-size box starts at the midpoint of the renderer centers, and Encapsulate grows
		// it to cover each renderer's full bounds.
		Bounds result = new Bounds(center, Vector3.zero);

		foreach (Renderer ren in rList)
			result.Encapsulate(ren.bounds);

		return result;
	}

}
