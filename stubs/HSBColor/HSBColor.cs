// Stand-in for the HSBColor utility script: a colour as hue, saturation and brightness (each 0 to 1)
// converted from and back to RGB.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor (Color color)
	{
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float delta = max - Math.Min(color.r, Math.Min(color.g, color.b));
		h = 0;
		if (delta > 0)
		{
			if (max == color.r)
				h = (color.g - color.b) / delta + (color.g < color.b ? 6 : 0);
			else if (max == color.g)
				h = (color.b - color.r) / delta + 2;
			else
				h = (color.r - color.g) / delta + 4;
			h /= 6;
		}
		s = max > 0 ? delta / max : 0;
		b = max;
		a = color.a;
	}

	public Color ToColor ()
	{
		return new Color(Channel(5), Channel(3), Channel(1), a);
	}

	// Each channel falls from the brightness by the saturation where the hue is away from it.
	private float Channel (int n)
	{
		float k = (n + h * 6) % 6;
		return b - b * s * Math.Max(0, Math.Min(k, Math.Min(4 - k, 1)));
	}
}
