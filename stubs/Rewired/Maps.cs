// Stand-in for the Rewired input asset's actions and controller maps: plain, for this game's code to run; not Rewired's code.
// A map binds a controller's elements to the game's actions; a Player reads its actions through the enabled maps of its controllers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	/// <summary>
	/// Each ControllerMap keeps its bindings as a list of ActionElementMap entries, which
	/// KeyboardHelper edits by action id (find, delete, then replace or add) and which a Player
	/// reads through each entry's Value; Copy gives the copy its own list of cloned entries.
	/// </summary>
	public enum InputActionType { Axis, Button }

	public class InputAction
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public InputActionType type { get; private set; }

		internal InputAction(int id, string name, InputActionType type)
		{
			this.id = id;
			this.name = name;
			this.type = type;
		}
	}

	public class ActionElementMap
	{
		public int actionId { get; internal set; }
		public ControllerElementType elementType { get; internal set; }
		public int elementIdentifierId { get; internal set; }
		public string elementIdentifierName { get; internal set; }
		public AxisRange axisRange { get; internal set; }
		public Pole axisContribution { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		internal bool invert;

		internal ActionElementMap Copy() { return (ActionElementMap)MemberwiseClone(); }

		// what this binding gives its action, -1..1 (a button or a half axis gives its pole's sign)
		internal float Value(Controller controller)
		{
			float v = controller.ElementValue(this);
			if (elementType == ControllerElementType.Axis && axisRange != AxisRange.Full)
			{
				v = axisRange == AxisRange.Positive ? Mathf.Max(v, 0f) : Mathf.Max(-v, 0f);
			}
			if (elementType == ControllerElementType.Button || axisRange != AxisRange.Full)
			{
				if (axisContribution == Pole.Negative) v = -v;
			}
			return invert ? -v : v;
		}
	}

	public struct ElementAssignment
	{
		internal ControllerType type;
		internal ControllerElementType elementType;
		internal int elementIdentifierId;
		internal AxisRange axisRange;
		internal KeyCode keyboardKey;
		internal ModifierKeyFlags modifierKeyFlags;
		internal int actionId;
		internal Pole axisContribution;
		internal bool invert;

		// for the keyboard the key names the element (elementIdentifierId is not read)
		public ElementAssignment(ControllerType type, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange, KeyCode keyboardKey,
			ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert)
		{
			this.type = type;
			this.elementType = elementType;
			this.elementIdentifierId = elementIdentifierId;
			this.axisRange = axisRange;
			this.keyboardKey = keyboardKey;
			this.modifierKeyFlags = modifierKeyFlags;
			this.actionId = actionId;
			this.axisContribution = axisContribution;
			this.invert = invert;
		}
	}

	public class ControllerMap
	{
		List<ActionElementMap> elementMaps = new List<ActionElementMap>();

		public ControllerType controllerType { get; private set; }
		public int controllerId { get; private set; }
		public int categoryId { get; private set; }
		public int layoutId { get; private set; }
		public bool enabled { get; set; }

		internal ControllerMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
		{
			this.controllerType = controllerType;
			this.controllerId = controllerId;
			this.categoryId = categoryId;
			this.layoutId = layoutId;
			enabled = true;
		}

		internal static ControllerMap Create(ControllerType type, int controllerId, int categoryId, int layoutId)
		{
			switch (type)
			{
				case ControllerType.Keyboard: return new KeyboardMap(controllerId, categoryId, layoutId);
				case ControllerType.Mouse: return new MouseMap(controllerId, categoryId, layoutId);
				default: return new JoystickMap(controllerId, categoryId, layoutId);
			}
		}

		// the same bindings, for the given controller of the same kind
		internal ControllerMap Copy(int forControllerId)
		{
			ControllerMap copy = (ControllerMap)MemberwiseClone();
			copy.controllerId = forControllerId;
			copy.elementMaps = elementMaps.ConvertAll(m => m.Copy());
			return copy;
		}

		internal IEnumerable<ActionElementMap> Bindings { get { return elementMaps; } }

		public ActionElementMap[] GetElementMaps() { return elementMaps.ToArray(); }

		public ActionElementMap[] GetButtonMapsWithAction(int actionId)
		{
			return elementMaps.FindAll(m => m.actionId == actionId && m.elementType == ControllerElementType.Button).ToArray();
		}

		public ActionElementMap[] GetButtonMapsWithAction(string actionName) { return GetButtonMapsWithAction(ReInput.Action(actionName).id); }

		public ActionElementMap GetFirstButtonMapWithAction(string actionName)
		{
			ActionElementMap[] maps = GetButtonMapsWithAction(actionName);
			return maps.Length > 0 ? maps[0] : null;
		}

		public bool DeleteButtonMapsWithAction(int actionId)
		{
			return elementMaps.RemoveAll(m => m.actionId == actionId && m.elementType == ControllerElementType.Button) > 0;
		}

		// replaces the binding of the same element to the same action, or adds a new one
		public bool ReplaceOrCreateElementMap(ElementAssignment a)
		{
			ActionElementMap m = new ActionElementMap
			{
				actionId = a.actionId, elementType = a.elementType, elementIdentifierId = a.elementIdentifierId,
				axisRange = a.axisRange, axisContribution = a.axisContribution, invert = a.invert
			};
			if (controllerType == ControllerType.Keyboard)
			{
				m.keyCode = a.keyboardKey;
				m.elementIdentifierId = (int)a.keyboardKey;
				m.elementIdentifierName = a.keyboardKey.ToString();
			}
			else
			{
				Controller c = ReInput.FindController(controllerType, controllerId);
				ControllerElementIdentifier e = c == null ? null : c.FindElement(a.elementIdentifierId);
				m.elementIdentifierName = e == null ? string.Empty : e.name;
			}
			int i = elementMaps.FindIndex(x => x.actionId == m.actionId && x.elementType == m.elementType && x.elementIdentifierId == m.elementIdentifierId);
			if (i >= 0) elementMaps[i] = m;
			else elementMaps.Add(m);
			return true;
		}
	}

	public sealed class KeyboardMap : ControllerMap
	{
		internal KeyboardMap(int controllerId, int categoryId, int layoutId) : base(ControllerType.Keyboard, controllerId, categoryId, layoutId) { }
	}

	public sealed class MouseMap : ControllerMap
	{
		internal MouseMap(int controllerId, int categoryId, int layoutId) : base(ControllerType.Mouse, controllerId, categoryId, layoutId) { }
	}

	public sealed class JoystickMap : ControllerMap
	{
		internal JoystickMap(int controllerId, int categoryId, int layoutId) : base(ControllerType.Joystick, controllerId, categoryId, layoutId) { }
	}
}
