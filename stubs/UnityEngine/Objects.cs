// Stand-in of the Unity engine's object model: Object, GameObject, Component, MonoBehaviour and
// Transform, with coroutines, Invoke and the messages (Awake, Start, Update, OnGUI) found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		internal bool m_Persistent;
		public string name { get; set; }

		public static void Destroy(Object iObject)
		{
			// The object goes at once, whereas the engine defers Destroy to the end of the current
			// frame, so here it equals null straight after the call.
			if (iObject is GameObject l_Object)
			{
				foreach (Transform l_Child in l_Object.transform.children.ToArray())
					Destroy(l_Child.gameObject);
				l_Object.m_Destroyed = true;
				foreach (Component l_Component in l_Object.m_Components)
					l_Component.m_Destroyed = true;
				if (l_Object.transform.parent != null)
					l_Object.transform.parent.children.Remove(l_Object.transform);
				Host.s_Objects.Remove(l_Object);
			}
			else if (iObject is Component l_Component && iObject != null)
			{
				l_Component.m_Destroyed = true;
				l_Component.gameObject.m_Components.Remove(l_Component);
			}
		}

		public static void DontDestroyOnLoad(Object iObject)
		{
			if (iObject is Component l_Component)
				iObject = l_Component.gameObject;
			// Only the flag is set, and Host.Load destroys flagged objects too, while the engine
			// keeps such objects when a scene loads.
			iObject.m_Persistent = true;
		}

		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object iA, Object iB)
		{
			bool l_ANull = ReferenceEquals(iA, null) || iA.m_Destroyed;
			bool l_BNull = ReferenceEquals(iB, null) || iB.m_Destroyed;
			return l_ANull || l_BNull ? l_ANull == l_BNull : ReferenceEquals(iA, iB);
		}

		public static bool operator !=(Object iA, Object iB) { return !(iA == iB); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		private bool m_Active = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string iName)
		{
			name = iName;
			transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			Host.s_Objects.Add(this);
		}

		public bool active
		{
			get { return m_Active; }
			set
			{
				m_Active = value;
				if (value)
					foreach (Component l_Component in m_Components.ToArray())
						l_Component.Wake();
			}
		}

		public void SetActiveRecursively(bool iState)
		{
			active = iState;
			foreach (Transform l_Child in transform.children.ToArray())
				l_Child.gameObject.SetActiveRecursively(iState);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type iType)
		{
			Component l_Component = (Component)Activator.CreateInstance(iType, true);
			l_Component.m_GameObject = this;
			m_Components.Add(l_Component);
			if (m_Active)
				l_Component.Wake();
			return l_Component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component l_Component in m_Components)
				if (l_Component is T l_Found)
					return l_Found;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awake, m_Started;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public GUITexture guiTexture { get { return m_GameObject.GetComponent<GUITexture>(); } }

		internal void Wake()
		{
			if (m_Awake)
				return;
			m_Awake = true;
			Host.SendMessage(this, "Awake");
		}
	}

	public class Behaviour : Component { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly double m_Until;
		/// <summary>
		/// The wait is timed from construction, whereas the engine starts counting when the
		/// coroutine yields it and uses scaled time.
		/// </summary>
		public WaitForSeconds(float iSeconds) { m_Until = Host.Now + iSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal object m_Waiting;
		internal int m_Frame;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour iOwner, IEnumerator iRoutine)
		{
			m_Owner = iOwner;
			m_Routine = iRoutine;
		}

		internal bool Ready
		{
			get
			{
				switch (m_Waiting)
				{
					case WaitForSeconds l_Wait: return Host.Now >= l_Wait.m_Until;
					case WWW l_WWW: return l_WWW.isDone;
					case Coroutine l_Inner: return l_Inner.m_Done;
					default: return Time.frameCount > m_Frame;
				}
			}
		}

		internal void Step()
		{
			try
			{
				if (m_Routine.MoveNext())
				{
					m_Waiting = m_Routine.Current;
					m_Frame = Time.frameCount;
					return;
				}
			}
			catch (Exception l_Exception)
			{
				Host.LogException(l_Exception);
			}
			m_Done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			Coroutine l_Coroutine = new Coroutine(this, iRoutine);
			Host.s_Coroutines.Add(l_Coroutine);
			l_Coroutine.Step();
			return l_Coroutine;
		}

		public void Invoke(string iMethodName, float iTime)
		{
			// A name with no matching method is skipped silently when the time comes, whereas the
			// engine reports it as an error.
			StartCoroutine(InvokeLater(iMethodName, iTime));
		}

		private IEnumerator InvokeLater(string iMethodName, float iTime)
		{
			yield return new WaitForSeconds(iTime);
			Host.SendMessage(this, iMethodName);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform m_Parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 l_Position = position, l_Scale = lossyScale;
				Quaternion l_Rotation = rotation;
				if (m_Parent != null)
					m_Parent.children.Remove(this);
				m_Parent = value;
				if (value != null)
					value.children.Add(this);
				position = l_Position;
				rotation = l_Rotation;
				localScale = m_Parent == null ? l_Scale : Vector3.Divide(l_Scale, m_Parent.lossyScale);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 iPoint)
		{
			return position + rotation * Vector3.Scale(lossyScale, iPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 iPoint)
		{
			return Vector3.Divide(Quaternion.Inverse(rotation) * (iPoint - position), lossyScale);
		}

		public void LookAt(Transform iTarget, Vector3 iUp)
		{
			rotation = Quaternion.LookRotation(iTarget.position - position, iUp);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string iMenuName) { }
	}
}
