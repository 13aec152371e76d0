/*
 * Builds and caches Rewired mapping data for each joystick model, keyed by joystick name, and
 * applies saved custom button bindings. GetControllerInfo looks at a Rewired player's first
 * joystick. On a cache hit it swaps the cached ControllerMap onto the player. On a miss it builds
 * an Info, which loads the joystick map and replaces the keyboard maps with the first custom
 * keyboard set. It then counts axes and buttons, records each action's default button, adds every
 * button-type InputAction to the shared Actions table, and applies the custom bindings. Init
 * clears the cache, the action table and the counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public static class ControllerData
{
	public const int MAX_CUSTOM_BUTTONS = 2;

	public class Info
	{
		private bool error;
		public ControllerType Type;
		public int ButtonCount;
		public int AxisCount;
		public ControllerMap ControllerMap;
		public JoystickMap JoystickMap;
		public Joystick CurrentStick;

		/// <summary>
		/// Maps an action id to the element identifier of the first non-axis element bound to that
		/// action. Later elements for the same action are ignored.
		/// </summary>
		public Dictionary<int,int> DefaultButtonMaps = new Dictionary<int, int>();	

		public Info(Rewired.Player rwPlayer, Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment> customButtonAssignments)
		{
			// A Rewired player with at least one joystick is required, and only the first joystick
			// is used.
			CurrentStick = rwPlayer.controllers.Joysticks[0];

			int deviceId = CurrentStick.id;

			rwPlayer.controllers.maps.LoadMap(CurrentStick.type, CurrentStick.id, 0, 0);
			JoystickMap = rwPlayer.controllers.maps.GetMaps<JoystickMap>(deviceId)[0];

			ControllerMap = rwPlayer.controllers.maps.GetMap(CurrentStick.type, CurrentStick.id, 0, 0);
			rwPlayer.controllers.maps.ClearMaps<KeyboardMap>(false);
			rwPlayer.controllers.maps.AddMap<KeyboardMap>(Rewired.ReInput.controllers.Keyboard.id, KeyboardHelper.CustomSets[0].Map);

			
			ActionElementMap[] aeMaps = ControllerMap.GetElementMaps();
			if (aeMaps == null)
			{
				// If even the default controls give no maps, the constructor stops early. The Info
				// still comes back with zero counts and without custom buttons.
				aeMaps = AddDefaultControls(rwPlayer);
				if (aeMaps == null)
				{
					Debug.LogError("aeMaps is null for " + CurrentStick.name);
					return;
				}
			}

			//reconfigure buttons
			foreach(ActionElementMap aeMap in aeMaps)
			{
				// Every element that is not an axis is counted as a button.
				if (aeMap.elementType == ControllerElementType.Axis)
				{
					AxisCount++;	
				}
				else
				{
					ButtonCount++;
					if (!DefaultButtonMaps.ContainsKey(aeMap.actionId))
					{
						DefaultButtonMaps.Add(aeMap.actionId, aeMap.elementIdentifierId);
					}
				}
			}

			// Actions must be filled before customizeButtons runs, because it looks up each
			// default action id in this shared table.
			foreach(InputAction action in Rewired.ReInput.mapping.Actions)
			{
				if (action.type == InputActionType.Button && !ControllerData.Actions.ContainsKey(action.id))
				{
					ControllerData.Actions.Add(action.id, action);
				}
			}

			if (!error)
			{
				// The value customizeButtons returns becomes the Error flag.
				error = customizeButtons(rwPlayer, customButtonAssignments);					
			}
		}	

		public bool Error{ get { return error; } }
		/// <summary>
		/// Works in three passes. It takes a snapshot of each action's current button binding under
		/// its slot-1 key, deletes every button map for those actions, and then rebuilds slots 1 to
		/// MAX_CUSTOM_BUTTONS. A saved custom assignment wins. Slot 1 falls back to the snapshot,
		/// and a slot 2 with no custom entry stays unbound. For example, an action with a default
		/// button and only a slot-2 custom entry ends up bound to both.
		/// </summary>
		private bool customizeButtons(Rewired.Player rwPlayer, Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment> customButtonAssignments)
		{
			Dictionary<string,  ControllerConfigurationSceneScript.RewiredElementAssignment> defMaps = new Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment>();

			/**save the default controls because the remove actions also remove other ones*/
			foreach(int actionId in DefaultButtonMaps.Keys)
			{
				InputAction inputAction = ControllerData.Actions[actionId];
				ActionElementMap[] aeMaps = ControllerMap.GetButtonMapsWithAction(inputAction.id);
				string key = ControllerConfigurationSceneScript.GetKey(CurrentStick.name, inputAction.name, 1);
				defMaps.Add(key, ControllerConfigurationSceneScript.ToRewiredElementAssignment(ControllerMap, aeMaps[0]));
			}

			foreach(int actionId in DefaultButtonMaps.Keys)
			{
				ControllerMap.DeleteButtonMapsWithAction(actionId);
			}
			/**Put the default controls back (if they weren't customized)*/
			foreach(int actionId in DefaultButtonMaps.Keys)
			{
				InputAction inputAction = ControllerData.Actions[actionId];

				for(int j = 1; j <= MAX_CUSTOM_BUTTONS; j++)
				{
					string key = string.Empty;

					key = ControllerConfigurationSceneScript.GetKey(CurrentStick.name, inputAction.name, j);

					if (!customButtonAssignments.ContainsKey(key))
					{
						if (j == 1 && defMaps.ContainsKey(key))
						{
							// The default is written into the caller's dictionary, so after this
							// call it looks the same as a saved custom assignment.
							customButtonAssignments.Add(key, defMaps[key]);
						}
						else
						{
							
							continue;
						}
					}

					
					ControllerMap.ReplaceOrCreateElementMap(ControllerConfigurationSceneScript.ToElementAssignment((customButtonAssignments[key])));
				}
			}

			return false;
		}
	}

	public static int AxisCount = 0;
	public static int ButtonCount = 0;
	public static Dictionary<string, Info> ControllerInfos = new Dictionary<string, Info>();
	public static Dictionary<int, InputAction> Actions = new Dictionary<int, InputAction>();

	public static void Init()
	{
		ControllerInfos = new Dictionary<string, Info>();
		Actions = new Dictionary<int, InputAction>();

		AxisCount = 0;
		ButtonCount = 0;
	}

	/// <summary>
	/// Because the cache is keyed by joystick name, two joysticks of the same model share one Info
	/// and one ControllerMap, and customButtonAssignments is ignored on a cache hit.
	/// </summary>
	public static Info GetControllerInfo(Rewired.Player rwPlayer, Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment> customButtonAssignments)
	{
		Joystick joystick = rwPlayer.controllers.Joysticks[0];
		string stickName = joystick.name;
		Info ret;
		if (ControllerInfos.ContainsKey(stickName))
		{
			ret = ControllerInfos[stickName];
			rwPlayer.controllers.maps.ClearMaps<JoystickMap>(true);
			rwPlayer.controllers.maps.AddMap(joystick, ret.ControllerMap);
		}
		else
		{
			ret = new Info(rwPlayer, customButtonAssignments);
			ControllerInfos.Add(stickName, ret);
		}

		return ret;
	}

	/// <summary>
	/// Binds the first two axes to action ids 0 and 1 and the first six buttons to action ids 2
	/// through 7. For example, the third button found gets action id 4. The break inside each if
	/// only leaves the switch, so extra elements are skipped while the loop goes on.
	/// </summary>
	public static ActionElementMap[] AddDefaultControls(Rewired.Player rwPlayer)
	{
		Joystick joystick = rwPlayer.controllers.Joysticks[0];
		int id = joystick.id;
		ControllerMap cMap = rwPlayer.controllers.maps.GetMap(joystick.type, id, 0, 0);

		int buttonsFound = 0;
		int axisFound = 0;
		foreach(var ei in joystick.ElementIdentifiers) 
		{
			switch(ei.elementType)
			{
			case ControllerElementType.Axis:
				if(axisFound >= 2) 
				{
					break;
				}
				cMap.ReplaceOrCreateElementMap(new ElementAssignment(joystick.type, ei.elementType, ei.id, AxisRange.Full, KeyCode.None, ModifierKeyFlags.None, axisFound, Pole.Positive, false));
				axisFound++;
				break;
			case ControllerElementType.Button:
				if(buttonsFound >= 6) 
				{
					break;
				}
				cMap.ReplaceOrCreateElementMap(new ElementAssignment(joystick.type, ei.elementType, ei.id, AxisRange.Positive, KeyCode.None, ModifierKeyFlags.None, buttonsFound+2, Pole.Positive, false));
				buttonsFound++;
				break;
			}
		}

		return cMap.GetElementMaps();
	}
}
