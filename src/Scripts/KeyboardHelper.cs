using System.Collections.Generic;
using UnityEngine;
using Rewired;

/// <summary>
/// The keyboard control sets a player can take: the game's default keyboard map (and mouse map) of each keyboard layout,
/// with the player's own keys (GameGlobal.CustomKeyboardAssignments, PlayerPrefs "KB{set}_{KeyActions}")
/// and mouse buttons (GameGlobal.CustomMouseButtonAssignments, PlayerPrefs "Mouse_{Actions}") in place of the defaults.
/// </summary>
public static class KeyboardHelper
{
	public class Set
	{
		private KeyboardMap map;
		private MouseMap mouseMap;

		public Set(KeyboardMap map, MouseMap mouseMap)
		{
			this.map = map;
			this.mouseMap = mouseMap;
		}

		public KeyboardMap Map { get { return map; } }
		public MouseMap MouseMap { get { return mouseMap; } }
		public bool HasMouse { get { return mouseMap != null; } }
	}

	private static List<Set> customSets = new List<Set>();

	public static List<Set> CustomSets
	{
		get { return customSets; }
	}

	/// <summary>
	/// builds the sets again from the defaults and the custom assignments (at boot and after each save of the controls)
	/// </summary>
	public static void Init()
	{
		List<Set> sets = new List<Set>();
		for (int i = 0; ; i++)
		{
			KeyboardMap map = ReInput.mapping.GetKeyboardMapInstance(0, i);
			if (map == null)
			{
				break;
			}
			MouseMap mouseMap = ReInput.mapping.GetMouseMapInstance(0, i);

			if (GameGlobal.CustomKeyboardAssignments.Count > i)
			{
				foreach (KeyValuePair<ControllerConfigurationSceneScript.KeyActions, KeyCode> assignment in GameGlobal.CustomKeyboardAssignments[i])
				{
					assignKey(map, assignment.Key, assignment.Value);
				}
			}

			if (mouseMap != null)
			{
				foreach (KeyValuePair<ControllerConfigurationSceneScript.Actions, int> assignment in GameGlobal.CustomMouseButtonAssignments)
				{
					assignMouseButton(mouseMap, assignment.Key, assignment.Value);
				}
			}

			sets.Add(new Set(map, mouseMap));
		}
		customSets = sets;
	}

	/// <summary>
	/// forgets the player's keys of this set and the mouse buttons (saved and in memory): the set is the default again
	/// </summary>
	public static void DeleteCustomAssignments(int keyboardIndex)
	{
		for (int i = 0; i < (int)ControllerConfigurationSceneScript.KeyActions.END; i++)
		{
			PlayerPrefs.DeleteKey(string.Format("KB{0}_{1}", keyboardIndex, ((ControllerConfigurationSceneScript.KeyActions)i).ToString()));
		}
		for (int i = 0; i < (int)ControllerConfigurationSceneScript.Actions.END; i++)
		{
			PlayerPrefs.DeleteKey(string.Format("Mouse_{0}", ((ControllerConfigurationSceneScript.Actions)i).ToString()));
		}

		if (GameGlobal.CustomKeyboardAssignments.Count > keyboardIndex)
		{
			GameGlobal.CustomKeyboardAssignments[keyboardIndex] = new Dictionary<ControllerConfigurationSceneScript.KeyActions, KeyCode>();
		}
		GameGlobal.CustomMouseButtonAssignments = new Dictionary<ControllerConfigurationSceneScript.Actions, int>();

		Init();
	}

	private static int getActionId(string actionName)
	{
		foreach (InputAction action in ReInput.mapping.Actions)
		{
			if (action.name == actionName)
			{
				return action.id;
			}
		}
		return -1;
	}

	// the key takes the place of the default key(s) of its action; for Up/Down/Left/Right only those of its side of the axis
	private static void assignKey(KeyboardMap map, ControllerConfigurationSceneScript.KeyActions keyAction, KeyCode key)
	{
		string actionName = keyAction.ToString();
		Pole pole = Pole.Positive;
		switch (keyAction)
		{
			case ControllerConfigurationSceneScript.KeyActions.Up:
				actionName = "Y";
				break;
			case ControllerConfigurationSceneScript.KeyActions.Down:
				actionName = "Y";
				pole = Pole.Negative;
				break;
			case ControllerConfigurationSceneScript.KeyActions.Left:
				actionName = "X";
				pole = Pole.Negative;
				break;
			case ControllerConfigurationSceneScript.KeyActions.Right:
				actionName = "X";
				break;
		}

		int actionId = getActionId(actionName);
		ActionElementMap[] oldMaps = map.GetButtonMapsWithAction(actionId);
		map.DeleteButtonMapsWithAction(actionId);
		foreach (ActionElementMap m in oldMaps)
		{
			if (m.axisContribution != pole)
			{
				map.ReplaceOrCreateElementMap(new ElementAssignment(ControllerType.Keyboard, ControllerElementType.Button, m.elementIdentifierId, m.axisRange, m.keyCode, ModifierKeyFlags.None, actionId, m.axisContribution, false));
			}
		}
		map.ReplaceOrCreateElementMap(new ElementAssignment(ControllerType.Keyboard, ControllerElementType.Button, 0, AxisRange.Positive, key, ModifierKeyFlags.None, actionId, pole, false));
	}

	// the mouse button takes the place of the action's default mouse button
	private static void assignMouseButton(MouseMap map, ControllerConfigurationSceneScript.Actions action, int mouseButtonId)
	{
		int actionId = getActionId(action.ToString());
		map.DeleteButtonMapsWithAction(actionId);
		map.ReplaceOrCreateElementMap(new ElementAssignment(ControllerType.Mouse, ControllerElementType.Button, mouseButtonId, AxisRange.Positive, KeyCode.None, ModifierKeyFlags.None, actionId, Pole.Positive, false));
	}
}
