// Stand-in for the second gamepad plug-in (PadController): reads the axes of the pads it holds.
using System.Collections.Generic;
using UnityEngine;

public enum ControllerAnalogs
{
	LEFTY,
	RIGHTY
}

public class PadController : MonoBehaviour
{
	/// <summary>
	/// One entry per pad plugged in, one value per ControllerAnalogs axis.
	/// </summary>
	public readonly List<float[]> pads = new List<float[]>();

	public int PadCount ()
	{
		return pads.Count;
	}

	public bool KnownPad (int pad)
	{
		return pad < pads.Count;
	}

	public float getAnalog (int pad, ControllerAnalogs axis)
	{
		return pads[pad][(int)axis];
	}

	public float getAnalog (ControllerAnalogs axis)
	{
		return getAnalog(0, axis);
	}
}
