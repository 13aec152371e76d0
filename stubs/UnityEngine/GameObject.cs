// Stand-in for Unity's GameObject (components, activity, Find with placeholders for scene content) and the lifecycle calls: plain, for this game's code to run; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal Transform tr;
		internal readonly List<Component> comps = new List<Component>();
		// asset: a prefab (not in the scene); placeholder: stands in for scene or prefab content that isn't written
		internal bool activeSelfValue = true, asset, placeholder, dontDestroy, settled;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), false) { }
		internal GameObject(string name, Type transformType, bool asset = false)
		{
			this.name = name;
			this.asset = asset;
			tr = (Transform)Attach(transformType);
			if (!asset)
			{
				Engine.objects.Add(this);
				placeholder = Engine.inSetup;
			}
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return !asset && !destroyed && activeSelfValue && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			List<MonoBehaviour> wasOn = value ? null : Lifecycle.Running(this);
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (before == activeInHierarchy) return;
			if (value) Lifecycle.Activate(this);
			else foreach (MonoBehaviour b in wasOn) Messages.Send(b, Msg.OnDisable);
		}

		internal Component Attach(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour && !asset) Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
				return tr;
			}
			Component c = Attach(type);
			if (activeInHierarchy) Lifecycle.Wake(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			if (placeholder && !destroyed)
			{
				Type blank = type == typeof(Collider) ? typeof(BoxCollider) : type == typeof(Renderer) ? typeof(MeshRenderer) : type == typeof(Collider2D) ? typeof(BoxCollider2D) : type;
				// content kept from a scene that is gone (DontDestroyOnLoad) had all the game's scripts it holds by then
				bool settledScript = settled && blank.Assembly != typeof(GameObject).Assembly;
				if (typeof(Component).IsAssignableFrom(blank) && !blank.IsAbstract && blank != typeof(Component) && blank != typeof(Behaviour) && blank != typeof(MonoBehaviour) && !settledScript)
				{
					Component made = AddComponent(blank);
					// the scene's or prefab's audio source held its clip, its collider a physic material
					if (made is AudioSource) ((AudioSource)made).clip = new AudioClip { name = name };
					if (made is Collider) ((Collider)made).sharedMaterial = new PhysicMaterial { name = name };
					MonoBehaviour script = made as MonoBehaviour;
					// a script that takes trigger messages had its trigger collider on the scene or prefab object
					if (script != null && !comps.Exists(c => c is Collider2D) && (Messages.Has(script, Msg.OnTriggerEnter2D) || Messages.Has(script, Msg.OnTriggerStay2D) || Messages.Has(script, Msg.OnTriggerExit2D)))
						((Collider2D)AddComponent(typeof(BoxCollider2D))).isTrigger = true;
					if (script != null && !comps.Exists(c => c is Collider) && (Messages.Has(script, Msg.OnTriggerEnter) || Messages.Has(script, Msg.OnTriggerStay) || Messages.Has(script, Msg.OnTriggerExit)))
						((Collider)AddComponent(typeof(BoxCollider))).isTrigger = true;
					return made;
				}
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			Collect(this, includeInactive, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> r)
		{
			if (!includeInactive && !g.activeSelfValue) return;
			foreach (Component c in g.comps) if (c is T) r.Add((T)(object)c);
			foreach (Transform t in g.tr.children) Collect(t.go, includeInactive, r);
		}

		// By name, or by path "a/b/c" (a leading '/' means from the root), among active objects.
		// A path no object holds gets a blank placeholder (once per path in a scene; below an existing root object, once per
		// path below that object, as each instance of a prefab holds its own children).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy && Matches(g, parts, name.StartsWith("/"))) return g;
			Transform root = parts.Length > 1 ? Engine.objects.Find(g => g.tr.parentTr == null && g.name == parts[0] && !g.destroyed)?.tr : null;
			HashSet<string> made = Engine.placeholderPaths;
			if (root != null && !Engine.placeholderChildren.TryGetValue(root, out made)) Engine.placeholderChildren[root] = made = new HashSet<string>();
			if (parts.Length == 1 && CodeNames.Has(parts[0])) return null;
			if (!made.Add(root != null ? string.Join("/", parts, 1, parts.Length - 1) : name.TrimStart('/'))) return null;
			Transform at = null;
			foreach (string p in parts)
			{
				Transform next = null;
				if (at == null) { foreach (GameObject g in Engine.objects) if (g.tr.parentTr == null && g.name == p && !g.destroyed) { next = g.tr; break; } }
				else next = at.Child(p);
				at = next ?? Placeholders.Make(p, at);
			}
			return at.go;
		}

		static bool Matches(GameObject g, string[] parts, bool rooted)
		{
			Transform t = g.tr;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parentTr)
				if (t == null || t.go.name != parts[i]) return false;
			return !rooted || t == null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else g.AddComponent<BoxCollider>();
			return g;
		}
	}

	// The names the game's code (Assembly-CSharp) gives objects it makes itself (new GameObject("x"), .name = "x"): no scene
	// holds such an object, so Find of one that isn't there answers null ("is the hamboni still around?"). Read from its IL.
	internal static class CodeNames
	{
		static HashSet<string> names;

		internal static bool Has(string name)
		{
			if (names == null)
			{
				names = new HashSet<string>();
				foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if (a.GetName().Name == "Assembly-CSharp") foreach (Type t in a.GetTypes()) Read(t);
			}
			return names.Contains(name);
		}

		// ldstr "x" right before newobj GameObject(string) or a call of Object.set_name
		static void Read(Type t)
		{
			const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			foreach (System.Reflection.MethodBase m in t.GetMethods(all).Cast<System.Reflection.MethodBase>().Concat(t.GetConstructors(all)))
			{
				byte[] il = m.GetMethodBody()?.GetILAsByteArray();
				for (int i = 0; il != null && i + 10 <= il.Length; i++)
				{
					if (il[i] != 0x72 || il[i + 4] != 0x70 || (il[i + 5] != 0x73 && il[i + 5] != 0x6F && il[i + 5] != 0x28)) continue;
					try
					{
						System.Reflection.MethodBase called = m.Module.ResolveMethod(BitConverter.ToInt32(il, i + 6));
						if ((called.IsConstructor && called.DeclaringType == typeof(GameObject)) || called.Name == "set_name")
							names.Add(m.Module.ResolveString(BitConverter.ToInt32(il, i + 1)));
					}
					catch (ArgumentException) { }
				}
			}
		}
	}

	internal static class Placeholders
	{
		// A blank object named name under parent (or at the root), standing in for scene or prefab content.
		internal static Transform Make(string name, Transform parent)
		{
			bool asset = parent != null && parent.go.asset;
			GameObject g = new GameObject(name, typeof(Transform), asset);
			g.placeholder = true;
			if (parent != null)
			{
				g.tr.AttachTo(parent);
				g.tr.localPosition = Vector3.zero;
			}
			return g.tr;
		}
	}

	// Unity's message order for scripts: Awake, OnEnable, Start, ..., OnDisable, OnDestroy.
	internal static class Lifecycle
	{
		internal static void Wake(MonoBehaviour b)
		{
			if (b == null || b.awoken) return;
			b.awoken = true;
			Messages.Send(b, Msg.Awake);
			if (b.isEnabled && !b.destroyed && b.go.activeInHierarchy) Messages.Send(b, Msg.OnEnable);
		}

		// After an object became active: Awake (first time) and OnEnable for the scripts below it.
		internal static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !g.activeInHierarchy) continue;
				if (!b.awoken) Wake(b);
				else if (b.isEnabled) Messages.Send(b, Msg.OnEnable);
			}
			foreach (Transform t in g.tr.children.ToArray()) Activate(t.go);
		}

		// Scripts below g (inclusive) that are running now (awake, enabled, in an active object).
		internal static List<MonoBehaviour> Running(GameObject g)
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			if (!g.activeInHierarchy) return r;
			AddRunning(g, r);
			return r;
		}
		static void AddRunning(GameObject g, List<MonoBehaviour> r)
		{
			if (!g.activeSelfValue) return;
			foreach (Component c in g.comps)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && b.isEnabled && !b.destroyed) r.Add(b);
			}
			foreach (Transform t in g.tr.children) AddRunning(t.go, r);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (MonoBehaviour b in Running(g)) Messages.Send(b, Msg.OnDisable);
				List<GameObject> all = new List<GameObject>();
				Subtree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Messages.Send((MonoBehaviour)c, Msg.OnDestroy);
				if (g.tr.parentTr != null) g.tr.parentTr.children.Remove(g.tr);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.comps) c.destroyed = true;
				}
				Engine.objects.RemoveAll(x => x.destroyed);
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && b.awoken)
				{
					if (b.isEnabled && b.go.activeInHierarchy) Messages.Send(b, Msg.OnDisable);
					Messages.Send(b, Msg.OnDestroy);
				}
				comp.go.comps.Remove(comp);
			}
			o.destroyed = true;
		}

		static void Subtree(GameObject g, List<GameObject> r)
		{
			r.Add(g);
			foreach (Transform t in g.tr.children) Subtree(t.go, r);
		}
	}
}
