using UnityEngine;

/// <summary>
/// A colour given as hue, saturation, lightness and alpha, each 0..1. Converts to Color.
/// </summary>
public struct ColorHSL
{
	public float h;
	public float s;
	public float l;
	public float a;

	public ColorHSL(float h, float s, float l, float a)
	{
		this.h = h;
		this.s = s;
		this.l = l;
		this.a = a;
	}

	public static implicit operator Color(ColorHSL hsl)
	{
		// No saturation is a grey of the given lightness.
		if (hsl.s <= 0f)
		{
			return new Color(hsl.l, hsl.l, hsl.l, hsl.a);
		}

		float q = hsl.l < 0.5f ? hsl.l * (1f + hsl.s) : hsl.l + hsl.s - hsl.l * hsl.s;
		float p = 2f * hsl.l - q;

		float r = HueToChannel(p, q, hsl.h + 1f / 3f);
		float g = HueToChannel(p, q, hsl.h);
		float b = HueToChannel(p, q, hsl.h - 1f / 3f);

		return new Color(r, g, b, hsl.a);
	}

	private static float HueToChannel(float p, float q, float t)
	{
		// Wrap the hue into 0..1.
		t = t - Mathf.Floor(t);

		if (t < 1f / 6f)
		{
			return p + (q - p) * 6f * t;
		}
		if (t < 0.5f)
		{
			return q;
		}
		if (t < 2f / 3f)
		{
			return p + (q - p) * (2f / 3f - t) * 6f;
		}
		return p;
	}
}
