// Stand-in for Unity's object model (Object, Component, Behaviour, MonoBehaviour, coroutines, cloning): plain, for this game's code to run; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives the game's scripts a Unity-like object model: destroyed objects compare equal to null,
	/// Destroy queues its object on Engine.destroyQueue with a due time, script messages are looked
	/// up by reflection once per type and sent with Engine.inSetup cleared, and coroutines advance
	/// through a stack of nested enumerators. Instantiate copies a hierarchy, remaps references
	/// that point into it to the copies, then calls Lifecycle.Activate for Awake and OnEnable.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj is Component ? ((Component)obj).go : null);
			// Here a child object marks its root to be kept, unlike Unity, which keeps only root
			// objects (or components on them) and logs a warning for a child.
			if (g != null) g.transform.root.gameObject.dontDestroy = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || go == null || !mb.awoken || !go.activeInHierarchy) return;
				Messages.Send(mb, value ? Msg.OnEnable : Msg.OnDisable);
			}
		}
		internal bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A running coroutine: resumes after Update (null, another coroutine) or after the physics step (WaitForFixedUpdate).
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, fixedStep;
		internal int resumeFrame;
		Coroutine waitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready(bool fixedPhase)
		{
			if (done || fixedStep != fixedPhase) return false;
			if (waitingOn != null) return waitingOn.done;
			return Time.frameCount >= resumeFrame;
		}

		internal void Step()
		{
			waitingOn = null;
			while (true)
			{
				if (owner == null || !owner.go.activeInHierarchy || stack.Count == 0) { done = true; return; }
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Engine.LogException(ex); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				fixedStep = false;
				resumeFrame = Time.frameCount + 1;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForFixedUpdate) { fixedStep = true; if (!Engine.physicsDone) resumeFrame = Time.frameCount; }
				else if (y is Coroutine) waitingOn = (Coroutine)y;
				return;
			}
		}
	}

	internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit, OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D }

	// Finds the game scripts' message methods (private, protected or inherited) once per type.
	internal static class Messages
	{
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		static readonly int count = Enum.GetValues(typeof(Msg)).Length;

		internal static MethodInfo[] For(Type type)
		{
			MethodInfo[] r;
			if (cache.TryGetValue(type, out r)) return r;
			r = new MethodInfo[count];
			for (int i = 0; i < count; i++)
			{
				Msg m = (Msg)i;
				Type arg = m >= Msg.OnTriggerEnter2D ? typeof(Collider2D) : m >= Msg.OnCollisionEnter ? typeof(Collision) : m >= Msg.OnTriggerEnter ? typeof(Collider) : null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					MethodInfo mi = (arg != null ? t.GetMethod(m.ToString(), f, null, new[] { arg }, null) : null) ?? t.GetMethod(m.ToString(), f, null, Type.EmptyTypes, null);
					if (mi != null) { r[i] = mi; break; }
				}
			}
			cache[type] = r;
			return r;
		}

		internal static bool Has(MonoBehaviour b, Msg m) { return For(b.GetType())[(int)m] != null; }

		internal static void Send(MonoBehaviour b, Msg m, object arg = null)
		{
			MethodInfo mi = For(b.GetType())[(int)m];
			if (mi == null) return;
			bool wasSetup = Engine.inSetup;
			Engine.inSetup = false;
			try
			{
				object r = mi.Invoke(b, m >= Msg.OnTriggerEnter && mi.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException ?? ex); }
			finally { Engine.inSetup = wasSetup; }
		}

		// Sends a message to every enabled script on the object.
		internal static void SendToObject(GameObject g, Msg m, object arg)
		{
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.isEnabled && !mb.destroyed && mb.awoken) Send(mb, m, arg);
			}
		}
	}

	// Instantiate: copies the object, its children and components with their field values; references into the copied hierarchy point to the copies.
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly standIn = typeof(Object).Assembly;

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (root == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var m = new Dictionary<Object, Object>();
				CopyFields(original, copy, m);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CopyTree(root, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			clone.name = root.name + "(Clone)";
			clone.transform.localPosition = root.transform.position;
			clone.transform.localRotation = root.transform.rotation;
			Lifecycle.Activate(clone);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name, src.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
			g.activeSelfValue = src.activeSelfValue;
			g.tag = src.tag;
			g.layer = src.layer;
			g.placeholder = src.placeholder;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, g.transform));
			if (parent != null) g.transform.AttachTo(parent);
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = g.Attach(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform ch in src.transform.children) CopyTree(ch.go, g.transform, map, pairs);
			return g;
		}

		internal static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
			for (Type t = src.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				CopyDeclared(t, src, dst, map, t.Assembly == standIn);
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				bool ok;
				object v = Copy(f.GetValue(src), f.FieldType, map, out ok);
				if (ok) f.SetValue(dst, v);
			}
		}

		// The value a serialized field of the clone gets; ok false for values Unity wouldn't serialize.
		static object Copy(object v, Type ft, Dictionary<Object, Object> map, out bool ok)
		{
			ok = true;
			if (v == null) { ok = ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || ft == typeof(string) || ft.IsArray; return null; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { bool e; object c = Copy(a.GetValue(i), t.GetElementType(), map, out e); if (!e) { ok = false; return null; } n.SetValue(c, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, n = (IList)Activator.CreateInstance(t);
				foreach (object x in a) { bool e; object c = Copy(x, t.GetGenericArguments()[0], map, out e); if (!e) { ok = false; return null; } n.Add(c); }
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = Activator.CreateInstance(t, true);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyDeclared(b, v, n, map, false);
				return n;
			}
			ok = false;
			return null;
		}
	}
}
