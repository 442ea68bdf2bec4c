/*
 * Each frame, rotates this object by the left stick of the device at index padId and tints it from
 * the Action1 and Action2 buttons.
 */
using UnityEngine;
using InControl;

namespace BasicExample
{
	public class BasicExample : MonoBehaviour
	{
			public int padId;

			void Update ()
			{
				var inputDevice = InControl.InputManager.Devices[padId];
				transform.Rotate( Vector3.down, 500 * Time.deltaTime * inputDevice.LeftStickX, Space.World );
				transform.Rotate( Vector3.right, 500 * Time.deltaTime * inputDevice.LeftStickY, Space.World );

				var redColor = inputDevice.Action1.IsPressed ? Color.red : Color.white;
				var greenColor = inputDevice.Action2.IsPressed ? Color.green : Color.white;
				// Lerp at 0.5 averages the two colors: both pressed gives half red plus half
				// green, and none pressed stays white.
				GetComponent<Renderer>().material.color = Color.Lerp( redColor, greenColor, 0.5f );
			}

	}
}
