// Stand-in for the InControl input plug-in: the gamepads plugged in, each with the controls the
// scripts read. The host plugs devices in and moves their controls.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		internal static InputDevice lastUsed;

		public static readonly List<InputDevice> Devices = new List<InputDevice>();

		/// <summary>
		/// The device used last, else the first one plugged in.
		/// </summary>
		public static InputDevice ActiveDevice
		{
			get { return Devices.Contains(lastUsed) ? lastUsed : Devices.Count > 0 ? Devices[0] : null; }
		}
	}

	public class InputDevice
	{
		public readonly InputControl LeftStickX, LeftStickY, RightStickY, Action1, Action2;

		public InputDevice ()
		{
			LeftStickX = new InputControl(this);
			LeftStickY = new InputControl(this);
			RightStickY = new InputControl(this);
			Action1 = new InputControl(this);
			Action2 = new InputControl(this);
		}
	}

	public class InputControl
	{
		private readonly InputDevice device;

		public float Value { get; private set; }
		public bool IsPressed { get { return Value != 0; } }

		public InputControl (InputDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// Moves the control, which makes its device the active one.
		/// </summary>
		public void SetValue (float value)
		{
			Value = value;
			InputManager.lastUsed = device;
		}

		public static implicit operator float (InputControl control)
		{
			return control.Value;
		}
	}
}
