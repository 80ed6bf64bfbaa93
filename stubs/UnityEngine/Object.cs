// Stand-in for the engine's object model (UnityEngine): objects, components, transforms. It renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		/// <summary>
		/// Destruction happens at once here, with OnDisable and OnDestroy called before Destroy
		/// returns; Unity defers it until after the current frame's update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			var go = obj as GameObject;
			if (go != null)
			{
				go.DestroyNow();
				return;
			}
			var component = obj as Component;
			if (component != null)
			{
				component.gameObject.RemoveComponent(component);
				return;
			}
			// An asset, such as a texture: its memory is freed.
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null)
			{
				go.keepOnLoad = true;
			}
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		/// <summary>
		/// Plain reference equality, so a destroyed object's Equals(null) gives false here, while
		/// in Unity it gives true, as == does.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		private bool activeSelfValue = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}
			var before = Behaviours();
			activeSelfValue = value;
			foreach (var b in before)
			{
				b.Refresh();
			}
		}

		private List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (var b in GetComponentsInChildren<Behaviour>(true))
			{
				list.Add(b);
			}
			return list;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if (!Engine.loading)
			{
				component.Wake();
			}
			return component;
		}

		internal void RemoveComponent(Component component)
		{
			var b = component as Behaviour;
			if (b != null && b.isActiveAndEnabled)
			{
				b.CallByName("OnDisable");
			}
			if (b != null && b.awoken)
			{
				b.CallByName("OnDestroy");
			}
			component.destroyed = true;
			components.Remove(component);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
			{
				if (c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				list.AddRange(GetComponents<T>());
			}
			foreach (var child in transform.children)
			{
				list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return list.ToArray();
		}

		/// <summary>
		/// A method name that no component has is skipped silently here; Unity's default logs an
		/// error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
			{
				c.CallByName(methodName, value);
			}
		}

		internal void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			foreach (var child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (var c in components.ToArray())
			{
				if (!(c is Transform))
				{
					RemoveComponent(c);
				}
			}
			transform.SetParent(null);
			destroyed = true;
			transform.destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		internal virtual void Wake()
		{
		}

		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a method found by name, private or not, as the engine does.</summary>
		internal bool CallByName(string methodName, object value = null)
		{
			var key = GetType().FullName + ":" + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (var t = GetType(); method == null && t != null && t != typeof(Component); t = t.BaseType)
				{
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length <= 1)
						{
							method = m;
							break;
						}
					}
				}
				methods[key] = method;
			}
			if (method == null)
			{
				return false;
			}
			var args = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			object result;
			try
			{
				result = method.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			var routine = result as System.Collections.IEnumerator;
			var mono = this as MonoBehaviour;
			if (routine != null && mono != null)
			{
				mono.StartCoroutine(routine);
			}
			return true;
		}
	}

	public class Behaviour : Component
	{
		private bool enabledSelf = true;
		internal bool awoken;
		internal bool started;
		private bool wasEnabled;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				enabledSelf = value;
				Refresh();
			}
		}

		public bool isActiveAndEnabled { get { return enabledSelf && !destroyed && gameObject.activeInHierarchy; } }

		internal override void Wake()
		{
			Refresh();
		}

		/// <summary>Awake on first activation, then OnEnable / OnDisable as the state changes.</summary>
		internal void Refresh()
		{
			if (destroyed || !gameObject.activeInHierarchy)
			{
				if (wasEnabled)
				{
					wasEnabled = false;
					CallByName("OnDisable");
				}
				return;
			}
			if (!awoken)
			{
				awoken = true;
				CallByName("Awake");
			}
			if (isActiveAndEnabled != wasEnabled)
			{
				wasEnabled = isActiveAndEnabled;
				CallByName(wasEnabled ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Transform : Component, System.Collections.IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		/// <summary>
		/// Positions are kept in world space, so moving a parent leaves its children where they
		/// are, unlike Unity, where children follow.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// Only the parent's position is subtracted or added; Unity also applies the parent's
		/// rotation and scale.
		/// </summary>
		public Vector3 localPosition
		{
			get { return parentTransform == null ? position : position - parentTransform.position; }
			set { position = parentTransform == null ? value : parentTransform.position + value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		/// <summary>
		/// worldPositionStays is ignored: the world position always stays, as with true in Unity.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
		}

		/// <summary>
		/// Only direct children are matched, by exact name; Unity also accepts slash-separated
		/// paths to deeper children.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (var child in children)
			{
				if (child.gameObject.name == childName)
				{
					return child;
				}
			}
			return null;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
