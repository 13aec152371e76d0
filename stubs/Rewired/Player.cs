// Stand-in for the Rewired input asset's Player: plain, for this game's code to run; not Rewired's code.
// A player's actions are read from the controllers assigned to it, through its enabled maps for those controllers.
// Button states are polled at the start of each frame: ButtonDown / ButtonUp are the edges between the last frame and this one.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
	public sealed class Player
	{
		public sealed class ControllerHelper
		{
			public sealed class MapHelper
			{
				internal readonly List<ControllerMap> list = new List<ControllerMap>();

				internal MapHelper() { }

				// puts the map in, in place of the player's map of the same controller, category and layout
				internal void Put(ControllerMap map)
				{
					list.RemoveAll(m => m.controllerType == map.controllerType && m.controllerId == map.controllerId && m.categoryId == map.categoryId && m.layoutId == map.layoutId);
					list.Add(map);
				}

				internal void RemoveFor(Controller c) { list.RemoveAll(m => m.controllerType == c.type && m.controllerId == c.id); }

				// the game's default map of that category and layout (its input configuration), for that controller
				public void LoadMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
				{
					Controller c = ReInput.FindController(controllerType, controllerId);
					ControllerMap map = c == null ? null : ReInput.DefaultMap(c, categoryId, layoutId);
					if (map != null) Put(map);
				}

				public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
				{
					return list.Find(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId && m.layoutId == layoutId);
				}

				public T[] GetMaps<T>(int controllerId) where T : ControllerMap
				{
					return list.OfType<T>().Where(m => m.controllerId == controllerId).ToArray();
				}

				// the player gets its own copy of the map, for that controller
				public void AddMap<T>(int controllerId, ControllerMap map) where T : ControllerMap { Put(map.Copy(controllerId)); }

				public void AddMap<T>(int controllerId, ControllerMap map, bool enabled) where T : ControllerMap
				{
					ControllerMap copy = map.Copy(controllerId);
					copy.enabled = enabled;
					Put(copy);
				}

				public void AddMap(Controller controller, ControllerMap map) { Put(map.Copy(controller.id)); }

				// every map of this configuration is user-assignable, so the flag clears them all
				public void ClearMaps<T>(bool userAssignableOnly) where T : ControllerMap { list.RemoveAll(m => m is T); }

				public void ClearAllMaps(bool userAssignableOnly) { list.Clear(); }
			}

			readonly List<Controller> assigned = new List<Controller>();

			public MapHelper maps { get; private set; }

			internal ControllerHelper() { maps = new MapHelper(); }

			internal List<Controller> Assigned { get { return assigned; } }

			public IEnumerable<Controller> Controllers { get { return assigned.AsReadOnly(); } }
			public IList<Joystick> Joysticks { get { return assigned.OfType<Joystick>().ToList().AsReadOnly(); } }
			public int joystickCount { get { return assigned.OfType<Joystick>().Count(); } }
			public Mouse Mouse { get { return assigned.OfType<Mouse>().FirstOrDefault(); } }

			public bool hasMouse
			{
				get { return Mouse != null; }
				set
				{
					if (value) AddController(ReInput.controllers.Mouse, false);
					else Remove(ReInput.controllers.Mouse);
				}
			}

			public void AddController<T>(int controllerId, bool removeFromOtherPlayers) where T : Controller
			{
				Controller c = ReInput.AllControllers().OfType<T>().FirstOrDefault(x => x.id == controllerId);
				if (c != null) AddController(c, removeFromOtherPlayers);
			}

			// A joystick belongs to one player at a time when removeFromOtherPlayers; the keyboard and the mouse are shared by any number.
			// A controller assigned to a player with no maps for it gets the game's default maps for it.
			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (controller is Joystick && removeFromOtherPlayers)
				{
					foreach (Player p in ReInput.players.AllPlayers) if (p.controllers != this) p.controllers.Remove(controller);
				}
				if (assigned.Contains(controller)) return;
				assigned.Add(controller);
				if (!maps.list.Exists(m => m.controllerType == controller.type && m.controllerId == controller.id))
				{
					foreach (ControllerMap m in ReInput.DefaultMaps(controller)) maps.Put(m);
				}
			}

			internal void Remove(Controller controller)
			{
				if (assigned.Remove(controller)) maps.RemoveFor(controller);
			}

			// the joysticks and the mouse; the keyboard stays (every player shares it: its maps decide what it does)
			public void ClearAllControllers()
			{
				foreach (Controller c in assigned.ToArray()) if (!(c is Keyboard)) Remove(c);
			}

			public void ClearControllersOfType<T>() where T : Controller
			{
				foreach (Controller c in assigned.ToArray()) if (c is T) Remove(c);
			}
		}

		const float BUTTON_THRESHOLD = 0.5f;	// an axis action reads as its positive (or negative) button beyond this

		readonly bool[] lastPos, lastNeg, curPos, curNeg, blockedPos, blockedNeg;

		internal readonly int id;
		readonly bool startsWithKeyboard;
		public string name { get; private set; }
		public bool isPlaying { get; set; }
		public ControllerHelper controllers { get; private set; }

		internal Player(int id, string name, int actionCount, bool startsWithKeyboard)
		{
			this.id = id;
			this.name = name;
			this.startsWithKeyboard = startsWithKeyboard;
			lastPos = new bool[actionCount]; lastNeg = new bool[actionCount];
			curPos = new bool[actionCount]; curNeg = new bool[actionCount];
			blockedPos = new bool[actionCount]; blockedNeg = new bool[actionCount];
			controllers = new ControllerHelper();
			Restart();
		}

		// as the game starts: playing, the keyboard assigned if the configuration says so, no maps, no buttons latched
		internal void Restart()
		{
			isPlaying = true;
			controllers.Assigned.Clear();
			controllers.maps.list.Clear();
			if (startsWithKeyboard) controllers.Assigned.Add(ReInput.controllers.Keyboard);
			for (int a = 0; a < curPos.Length; a++) lastPos[a] = lastNeg[a] = curPos[a] = curNeg[a] = blockedPos[a] = blockedNeg[a] = false;
		}

		// the action's value now, -1..1: of all its bindings on this player's controllers, the strongest
		float Value(int actionId)
		{
			float best = 0f;
			foreach (Controller c in controllers.Assigned)
			{
				foreach (ControllerMap map in controllers.maps.list)
				{
					if (!map.enabled || map.controllerType != c.type || map.controllerId != c.id) continue;
					foreach (ActionElementMap m in map.Bindings)
					{
						if (m.actionId != actionId) continue;
						float v = m.Value(c);
						if (System.Math.Abs(v) > System.Math.Abs(best)) best = v;
					}
				}
			}
			return best;
		}

		// at the start of each frame
		internal void Poll()
		{
			for (int a = 0; a < curPos.Length; a++)
			{
				float v = Value(a);
				lastPos[a] = curPos[a];
				lastNeg[a] = curNeg[a];
				if (v < BUTTON_THRESHOLD) blockedPos[a] = false;
				if (v > -BUTTON_THRESHOLD) blockedNeg[a] = false;
				curPos[a] = v >= BUTTON_THRESHOLD && !blockedPos[a];
				curNeg[a] = v <= -BUTTON_THRESHOLD && !blockedNeg[a];
			}
		}

		bool Positive(int a) { return Value(a) >= BUTTON_THRESHOLD && !blockedPos[a]; }
		bool Negative(int a) { return Value(a) <= -BUTTON_THRESHOLD && !blockedNeg[a]; }

		public float GetAxis(string actionName) { return Value(ReInput.Action(actionName).id); }
		public bool GetButton(string actionName) { return Positive(ReInput.Action(actionName).id); }
		public bool GetButtonDown(string actionName) { int a = ReInput.Action(actionName).id; return Positive(a) && !lastPos[a]; }
		public bool GetButtonUp(string actionName) { int a = ReInput.Action(actionName).id; return !Positive(a) && lastPos[a]; }
		public bool GetNegativeButtonDown(string actionName) { int a = ReInput.Action(actionName).id; return Negative(a) && !lastNeg[a]; }

		// Not Rewired API (for the game's Controls.SportsballControllers): every button of this player that is down now reads as up
		// (no ButtonDown, no ButtonUp) until it has been released. Axis values are untouched.
		public void ResetButtons()
		{
			for (int a = 0; a < curPos.Length; a++)
			{
				float v = Value(a);
				if (v >= BUTTON_THRESHOLD) blockedPos[a] = true;
				if (v <= -BUTTON_THRESHOLD) blockedNeg[a] = true;
				lastPos[a] = lastNeg[a] = curPos[a] = curNeg[a] = false;
			}
		}
	}
}
