// Stand-in for the shock-wave effect plug-in (EGSW): nothing is drawn here, so each wave is logged
// with its options.
using System.Linq;
using UnityEngine;

public enum ShockWaveType
{
	Sphere
}

public static class EGSW
{
	public struct Option
	{
		internal string name;
		internal float value;

		public override string ToString ()
		{
			return name + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public static void Emit (ShockWaveType type, Vector3 position, params Option[] options)
	{
		Debug.Log("Shock wave: " + type + " at " + position + string.Concat(options.Select(o => ", " + o)));
	}

	public static Option MaxScale (float scale) { return new Option { name = "MaxScale", value = scale }; }
	public static Option Force (float force) { return new Option { name = "Force", value = force }; }
	public static Option Delay (float seconds) { return new Option { name = "Delay", value = seconds }; }
}
