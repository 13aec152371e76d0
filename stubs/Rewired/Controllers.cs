// Stand-in for the Rewired input asset's controllers (keyboard, mouse, joysticks) and their enums: plain, for this game's code to run; not Rewired's code.
// Joysticks are virtual devices (see VirtualInput.cs). Element ids: the keyboard's are its KeyCodes, the mouse's buttons 0-2 (left, right, middle),
// a joystick's axes 0..axisCount-1 and then its buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard, Mouse, Joystick }
	public enum ControllerElementType { Axis, Button }
	public enum AxisRange { Full, Positive, Negative }
	public enum Pole { Positive, Negative }
	public enum ModifierKeyFlags { None }

	public class ControllerElementIdentifier
	{
		public int id { get; private set; }
		public ControllerElementType elementType { get; private set; }
		internal string name { get; private set; }

		internal ControllerElementIdentifier(int id, ControllerElementType elementType, string name)
		{
			this.id = id;
			this.elementType = elementType;
			this.name = name;
		}
	}

	public struct ControllerPollingInfo
	{
		public bool success;
		public ControllerType controllerType;
		public ControllerElementType elementType;
		public int elementIdentifierId;
		public KeyCode keyboardKey;

		internal ControllerPollingInfo(Controller controller, ControllerElementIdentifier element)
		{
			success = true;
			controllerType = controller.type;
			elementType = element.elementType;
			elementIdentifierId = element.id;
			keyboardKey = controller.type == ControllerType.Keyboard ? (KeyCode)element.id : KeyCode.None;
		}
	}

	public class ControllerStatusChangedEventArgs : EventArgs
	{
		public int controllerId { get; private set; }

		internal ControllerStatusChangedEventArgs(int controllerId) { this.controllerId = controllerId; }
	}

	public abstract class Controller
	{
		// a button's state as polled at the start of each frame
		public sealed class Button
		{
			internal readonly ControllerElementIdentifier element;
			internal bool down;
			internal float pressedAt;

			internal Button(ControllerElementIdentifier element) { this.element = element; }

			// seconds it has been held (0 when up)
			public float timePressed { get { return down ? Time.unscaledTime - pressedAt : 0f; } }
		}

		readonly List<ControllerElementIdentifier> elements = new List<ControllerElementIdentifier>();
		readonly List<Button> buttons = new List<Button>();
		float lastTimeAnyButtonPressed;

		public int id { get; private set; }
		public string name { get; private set; }
		public ControllerType type { get; private set; }
		public string hardwareName { get { return name; } }
		public Guid hardwareTypeGuid { get { return Guid.Empty; } }	// a virtual device: no known hardware
		public IList<ControllerElementIdentifier> ElementIdentifiers { get { return elements.AsReadOnly(); } }
		public IList<Button> Buttons { get { return buttons.AsReadOnly(); } }

		internal Controller(int id, string name, ControllerType type)
		{
			this.id = id;
			this.name = name;
			this.type = type;
		}

		internal void AddElement(ControllerElementType elementType, int elementId, string elementName)
		{
			ControllerElementIdentifier e = new ControllerElementIdentifier(elementId, elementType, elementName);
			elements.Add(e);
			if (elementType == ControllerElementType.Button) buttons.Add(new Button(e));
		}

		internal ControllerElementIdentifier FindElement(int elementId)
		{
			return elements.Find(e => e.id == elementId);
		}

		// the element's state now
		internal abstract bool IsButtonDown(int elementId);
		internal virtual float AxisValue(int elementId) { return 0f; }

		internal float ElementValue(ActionElementMap map)
		{
			if (map.elementType == ControllerElementType.Axis) return AxisValue(map.elementIdentifierId);
			return IsButtonDown(map.elementIdentifierId) ? 1f : 0f;
		}

		// at the start of a frame; previousPoll is when the last frame was polled: a new press happened since then
		internal void Poll(float previousPoll)
		{
			foreach (Button b in buttons)
			{
				bool down = IsButtonDown(b.element.id);
				if (down && !b.down)
				{
					b.pressedAt = previousPoll;
					lastTimeAnyButtonPressed = Time.unscaledTime;
				}
				b.down = down;
			}
		}

		public bool GetAnyButton()
		{
			foreach (Button b in buttons) if (IsButtonDown(b.element.id)) return true;
			return false;
		}

		public float GetButtonTimePressedById(int elementIdentifierId)
		{
			Button b = buttons.Find(x => x.element.id == elementIdentifierId);
			return b == null ? 0f : b.timePressed;
		}

		public float GetLastTimeAnyButtonPressed() { return lastTimeAnyButtonPressed; }

		// buttons held now, in element order
		internal IEnumerable<ControllerPollingInfo> ButtonsDown()
		{
			foreach (Button b in buttons) if (IsButtonDown(b.element.id)) yield return new ControllerPollingInfo(this, b.element);
		}
	}

	public sealed class Keyboard : Controller
	{
		internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
		{
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				string n = k.ToString();
				if (k != KeyCode.None && !n.StartsWith("Mouse")) AddElement(ControllerElementType.Button, (int)k, n);
			}
		}

		internal override bool IsButtonDown(int elementId) { return Input.GetKey((KeyCode)elementId); }

		// the first key that went down this frame
		public ControllerPollingInfo PollForFirstKey()
		{
			foreach (ControllerElementIdentifier e in ElementIdentifiers) if (Input.GetKeyDown((KeyCode)e.id)) return new ControllerPollingInfo(this, e);
			return new ControllerPollingInfo();
		}
	}

	/// <summary>
	/// Only the three buttons here; Rewired's mouse also has axes for movement and the wheel.
	/// </summary>
	public sealed class Mouse : Controller
	{
		static readonly string[] buttonNames = { "Left Mouse Button", "Right Mouse Button", "Middle Mouse Button" };

		internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
		{
			for (int i = 0; i < buttonNames.Length; i++) AddElement(ControllerElementType.Button, i, buttonNames[i]);
		}

		internal override bool IsButtonDown(int elementId) { return Input.GetKey(KeyCode.Mouse0 + elementId); }

		// the first button that went down this frame
		public ControllerPollingInfo PollForFirstButton()
		{
			foreach (ControllerElementIdentifier e in ElementIdentifiers) if (Input.GetKeyDown(KeyCode.Mouse0 + e.id)) return new ControllerPollingInfo(this, e);
			return new ControllerPollingInfo();
		}
	}

	public class AxisCalibration
	{
		public float deadZone = 0.1f;
	}

	public class CalibrationMap
	{
		readonly List<AxisCalibration> axes = new List<AxisCalibration>();
		public IList<AxisCalibration> Axes { get { return axes.AsReadOnly(); } }

		internal CalibrationMap(int axisCount) { for (int i = 0; i < axisCount; i++) axes.Add(new AxisCalibration()); }
	}

	public sealed class Joystick : Controller
	{
		readonly float[] axes;
		readonly bool[] buttons;

		public CalibrationMap calibrationMap { get; private set; }
		public int axisCount { get { return axes.Length; } }

		internal Joystick(int id, string name, int axisCount, int buttonCount) : base(id, name, ControllerType.Joystick)
		{
			axes = new float[axisCount];
			buttons = new bool[buttonCount];
			calibrationMap = new CalibrationMap(axisCount);
			for (int i = 0; i < axisCount; i++) AddElement(ControllerElementType.Axis, i, "Axis " + (i + 1));
			for (int i = 0; i < buttonCount; i++) AddElement(ControllerElementType.Button, axisCount + i, "Button " + (i + 1));
		}

		internal int buttonCount { get { return buttons.Length; } }

		// the axis through its calibration: inside the dead zone 0, beyond it rescaled to reach 1 at full tilt
		public float GetAxis(int axisIndex)
		{
			float v = axes[axisIndex], dz = calibrationMap.Axes[axisIndex].deadZone;
			float a = Mathf.Abs(v);
			if (a <= dz || dz >= 1f) return 0f;
			return Mathf.Sign(v) * Mathf.Min(1f, (a - dz) / (1f - dz));
		}

		internal override float AxisValue(int elementId) { return elementId < axes.Length ? GetAxis(elementId) : 0f; }
		internal override bool IsButtonDown(int elementId) { int i = elementId - axes.Length; return i >= 0 && i < buttons.Length && buttons[i]; }

		// Not Rewired API: the virtual device's hardware, set by tests or the host (held until changed).
		public void SetButton(int buttonIndex, bool down) { buttons[buttonIndex] = down; }
	}
}
