using UnityEngine;

public static class TSUtils
{
	/// <summary>
	/// Devices with 2 GB of memory and two cores or more get the shader and screen effects.
	/// </summary>
	public static bool IsHighEndDevice ()
	{
		return SystemInfo.systemMemorySize >= 2048 && SystemInfo.processorCount >= 2;
	}
}
