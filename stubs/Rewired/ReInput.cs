// Stand-in for the Rewired input asset's ReInput: plain, for this game's code to run; not Rewired's code.
// When first used it reads the game's input configuration (players, actions, default maps), the file InputConfiguration.txt
// beside the program (it ships with the game: src/InputConfiguration.txt), and polls every
// controller and player at the start of each frame (UnityEngine.Engine.FrameStarted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public sealed class PlayerHelper
		{
			internal readonly List<Player> players = new List<Player>();
			internal Player system;

			public IList<Player> Players { get { return players.AsReadOnly(); } }
			public IList<Player> AllPlayers { get { return players.Concat(new[] { system }).ToList().AsReadOnly(); } }
			public int allPlayerCount { get { return players.Count + 1; } }	// the game's players and the System player

			public Player GetPlayer(int playerId) { return AllPlayers.FirstOrDefault(p => p.id == playerId); }
			public Player GetSystemPlayer() { return system; }
		}

		public sealed class ControllerHelper
		{
			public sealed class PollingHelper
			{
				// the first button of that controller held now, else the first axis pushed past half way
				public ControllerPollingInfo PollControllerForFirstElementDown(ControllerType controllerType, int controllerId)
				{
					Controller c = FindController(controllerType, controllerId);
					if (c == null) return new ControllerPollingInfo();
					foreach (ControllerPollingInfo i in c.ButtonsDown()) return i;
					foreach (ControllerElementIdentifier e in c.ElementIdentifiers)
					{
						if (e.elementType == ControllerElementType.Axis && Mathf.Abs(c.AxisValue(e.id)) > 0.5f) return new ControllerPollingInfo(c, e);
					}
					return new ControllerPollingInfo();
				}

				// every button held now, on every controller
				public ControllerPollingInfo[] PollAllControllersForAllButtonsDown()
				{
					return AllControllers().SelectMany(c => c.ButtonsDown()).ToArray();
				}
			}

			internal readonly List<Joystick> joysticks = new List<Joystick>();

			public Keyboard Keyboard { get; private set; }
			public Mouse Mouse { get; private set; }
			public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
			public PollingHelper polling { get; private set; }

			internal ControllerHelper()
			{
				Keyboard = new Keyboard();
				Mouse = new Mouse();
				polling = new PollingHelper();
			}

			public bool IsJoystickAssigned(Joystick joystick)
			{
				return players.AllPlayers.Any(p => p.controllers.Assigned.Contains(joystick));
			}
		}

		public sealed class MappingHelper
		{
			public IEnumerable<InputAction> Actions { get { return actions.Values.OrderBy(a => a.id).ToList().AsReadOnly(); } }

			// a new copy of the game's default keyboard / mouse map of that category and layout (null if it has none)
			public KeyboardMap GetKeyboardMapInstance(int categoryId, int layoutId) { return (KeyboardMap)DefaultMap(controllerHelper.Keyboard, categoryId, layoutId); }
			public MouseMap GetMouseMapInstance(int categoryId, int layoutId) { return (MouseMap)DefaultMap(controllerHelper.Mouse, categoryId, layoutId); }
		}

		public sealed class ConfigHelper
		{
			/// <summary>
			/// Only stored here: nothing in this class reads it after Init sets it from the file,
			/// whereas in Rewired it chooses whether XInput drives joysticks on Windows.
			/// </summary>
			public bool useXInput { get; set; }
		}

		// a default map of the configuration: its elements by key (keyboard) or by index among the controller's axes or buttons
		sealed class MapTemplate
		{
			public ControllerType type;
			public int categoryId, layoutId;
			public readonly List<ElementAssignment> elements = new List<ElementAssignment>();
		}

		const string CONFIGURATION_FILE = "InputConfiguration.txt";

		static bool initialized;
		static PlayerHelper playerHelper;
		static ControllerHelper controllerHelper;
		static MappingHelper mappingHelper;
		static ConfigHelper configHelper;
		static readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();
		static readonly List<MapTemplate> templates = new List<MapTemplate>();
		static float lastPoll;

		public static PlayerHelper players { get { Init(); return playerHelper; } }
		public static ControllerHelper controllers { get { Init(); return controllerHelper; } }
		public static MappingHelper mapping { get { Init(); return mappingHelper; } }
		public static ConfigHelper configuration { get { Init(); return configHelper; } }

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

		// every player back as the game started it: no joysticks, no maps, nothing latched
		public static void Reset()
		{
			Init();
			foreach (Player p in playerHelper.AllPlayers) p.Restart();
		}

		/// <summary>
		/// Rewired takes this setup from its Input Manager in the scene; here it is built on the
		/// first access to any helper, from the text file, where element lines such as "button 2
		/// Jump" join the last "map" line above them and a "player" line is given the keyboard when
		/// any of its words is "keyboard".
		/// </summary>
		static void Init()
		{
			if (initialized) return;
			initialized = true;
			configHelper = new ConfigHelper();
			mappingHelper = new MappingHelper();
			controllerHelper = new ControllerHelper();
			playerHelper = new PlayerHelper();

			List<string[]> playerLines = new List<string[]>();
			MapTemplate map = null;
			foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, CONFIGURATION_FILE)))
			{
				string[] f = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length == 0) continue;
				switch (f[0])
				{
					case "useXInput": configHelper.useXInput = bool.Parse(f[1]); break;
					case "player": playerLines.Add(f); break;
					case "action":
						InputAction a = new InputAction(int.Parse(f[1]), f[2], f[3] == "axis" ? InputActionType.Axis : InputActionType.Button);
						actions.Add(a.name, a);
						break;
					case "map":
						map = new MapTemplate { type = (ControllerType)Enum.Parse(typeof(ControllerType), f[1], true), categoryId = int.Parse(f[2]), layoutId = int.Parse(f[3]) };
						templates.Add(map);
						break;
					default:	// an element of the map above: key <KeyCode> | button <index> | axis <index>, then the action and its pole (+ or -)
						ControllerElementType type = f[0] == "axis" ? ControllerElementType.Axis : ControllerElementType.Button;
						KeyCode key = f[0] == "key" ? (KeyCode)Enum.Parse(typeof(KeyCode), f[1]) : KeyCode.None;
						int index = f[0] == "key" ? (int)key : int.Parse(f[1]);
						Pole pole = f.Length > 3 && f[3] == "-" ? Pole.Negative : Pole.Positive;
						map.elements.Add(new ElementAssignment(map.type, type, index, type == ControllerElementType.Axis ? AxisRange.Full : AxisRange.Positive,
							key, ModifierKeyFlags.None, actions[f[2]].id, pole, false));
						break;
				}
			}
			int actionCount = actions.Values.Max(a => a.id) + 1;
			foreach (string[] f in playerLines) playerHelper.players.Add(new Player(int.Parse(f[1]), f[2], actionCount, f.Contains("keyboard")));
			playerHelper.system = new Player(9999999, "System", actionCount, false);

			lastPoll = Time.unscaledTime;
			Engine.FrameStarted += Poll;
		}

		static void Poll()
		{
			foreach (Controller c in AllControllers()) c.Poll(lastPoll);
			foreach (Player p in playerHelper.AllPlayers) p.Poll();
			lastPoll = Time.unscaledTime;
		}

		internal static InputAction Action(string name) { Init(); return actions[name]; }

		internal static IEnumerable<Controller> AllControllers()
		{
			Init();
			yield return controllerHelper.Keyboard;
			yield return controllerHelper.Mouse;
			foreach (Joystick j in controllerHelper.joysticks.ToArray()) yield return j;
		}

		internal static Controller FindController(ControllerType type, int controllerId)
		{
			return AllControllers().FirstOrDefault(c => c.type == type && c.id == controllerId);
		}

		static ControllerMap Instantiate(MapTemplate t, Controller c)
		{
			ControllerMap map = ControllerMap.Create(t.type, c.id, t.categoryId, t.layoutId);
			Joystick j = c as Joystick;
			foreach (ElementAssignment e in t.elements)
			{
				ElementAssignment a = e;
				// Rewired maps joysticks by the element identifiers of each controller's
				// definition; here ids are positional, axes first and buttons after them: on a
				// joystick with 4 axes and 8 buttons, template button 2 becomes id 6 and template
				// button 9 is skipped.
				if (j != null)
				{
					bool axis = e.elementType == ControllerElementType.Axis;
					if (e.elementIdentifierId >= (axis ? j.axisCount : j.buttonCount)) continue;	// the joystick hasn't that element
					if (!axis) a.elementIdentifierId = j.axisCount + e.elementIdentifierId;
				}
				map.ReplaceOrCreateElementMap(a);
			}
			return map;
		}

		internal static ControllerMap DefaultMap(Controller c, int categoryId, int layoutId)
		{
			MapTemplate t = templates.Find(x => x.type == c.type && x.categoryId == categoryId && x.layoutId == layoutId);
			return t == null ? null : Instantiate(t, c);
		}

		internal static IEnumerable<ControllerMap> DefaultMaps(Controller c)
		{
			return templates.Where(t => t.type == c.type).Select(t => Instantiate(t, c)).ToList();
		}

		// the virtual devices (VirtualInput): a joystick gets the lowest id not in use
		internal static Joystick Plug(string name, int axisCount, int buttonCount)
		{
			Init();
			int id = 0;
			while (controllerHelper.joysticks.Exists(x => x.id == id)) id++;
			Joystick j = new Joystick(id, name, axisCount, buttonCount);
			controllerHelper.joysticks.Add(j);
			if (ControllerConnectedEvent != null) ControllerConnectedEvent(new ControllerStatusChangedEventArgs(id));
			return j;
		}

		internal static void Unplug(Joystick j)
		{
			Init();
			if (!controllerHelper.joysticks.Contains(j)) return;
			if (ControllerPreDisconnectEvent != null) ControllerPreDisconnectEvent(new ControllerStatusChangedEventArgs(j.id));
			foreach (Player p in playerHelper.AllPlayers) p.controllers.Remove(j);
			controllerHelper.joysticks.Remove(j);
			if (ControllerDisconnectedEvent != null) ControllerDisconnectedEvent(new ControllerStatusChangedEventArgs(j.id));
		}
	}
}
