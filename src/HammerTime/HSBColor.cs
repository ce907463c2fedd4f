using UnityEngine;

namespace HammerTime
{
/// <summary>
/// A colour given as hue, saturation and brightness, each in 0..1.
/// </summary>
public struct HSBColor
{
	public float h;
	public float s;
	public float b;

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
	}

	public static Color ToColor(HSBColor hsb)
	{
		// The hue circle is cut into six sectors; in each, one channel rises or falls between
		// the brightest and the darkest value. A hue of 1 is the same red as 0.
		float l_hue = (hsb.h - (float)System.Math.Floor(hsb.h)) * 6f;
		int l_sector = (int)l_hue;
		float l_fraction = l_hue - l_sector;
		float l_max = hsb.b;
		float l_min = hsb.b * (1f - hsb.s);
		float l_falling = hsb.b * (1f - hsb.s * l_fraction);
		float l_rising = hsb.b * (1f - hsb.s * (1f - l_fraction));
		switch (l_sector)
		{
			case 0: return new Color(l_max, l_rising, l_min);
			case 1: return new Color(l_falling, l_max, l_min);
			case 2: return new Color(l_min, l_max, l_rising);
			case 3: return new Color(l_min, l_falling, l_max);
			case 4: return new Color(l_rising, l_min, l_max);
			default: return new Color(l_max, l_min, l_falling);
		}
	}
}
}
