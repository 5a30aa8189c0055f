// Stand-in for the InControl gamepad library: the host attaches devices and sets what each one
// holds; the active device is the last one used, or a device never pressed when none is.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		bool pressedBefore;
		public bool IsPressed { get; set; }
		public bool WasPressed { get; private set; }

		internal void BeginFrame()
		{
			WasPressed = IsPressed && !pressedBefore;
			pressedBefore = IsPressed;
		}
	}

	public class TwoAxisInputControl
	{
		public Vector2 Value { get; set; }
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice();
		public InputControl Action1 { get; } = new InputControl();
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }
		public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

		public static void AttachDevice(InputDevice device) { devices.Add(device); }

		public static void DetachDevice(InputDevice device)
		{
			devices.Remove(device);
			if (ActiveDevice == device)
				ActiveDevice = InputDevice.Null;
		}

		internal static void BeginFrame()
		{
			foreach (InputDevice device in devices)
			{
				device.Action1.BeginFrame();
				if (device.Action1.IsPressed || device.Direction.Value != Vector2.zero)
					ActiveDevice = device;
			}
		}
	}
}
