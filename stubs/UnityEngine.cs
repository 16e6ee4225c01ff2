// Stand-in for the Unity engine: a plain stand-in that lets the game's scripts run outside it.
// It holds only the members the scripts call, plus Host, the frame loop that the engine would run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	
	public class Object {
		public string name;
		internal bool m_bDestroyed;
		
		/// <summary>
		/// Clones the original's GameObject with its components; fields that pointed at a component
		/// of the original point at the clone's. The clone is active and is sent Awake.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject goOriginal = original as GameObject ?? ((Component)original).gameObject;
			GameObject goClone = new GameObject(goOriginal.name + "(Clone)");
			goClone.m_listComponents.Clear();
			foreach (Component cAux in goOriginal.m_listComponents) {
				Component cClone = (Component)cAux.MemberwiseClone();
				cClone.gameObject = goClone;
				cClone.name = goClone.name;
				goClone.m_listComponents.Add(cClone);
				if (cClone is MonoBehaviour) {
					Host.Behaviours.Add((MonoBehaviour)cClone);
				}
			}
			foreach (Component cClone in goClone.m_listComponents) {
				for (Type tAux = cClone.GetType(); tAux != typeof(Object); tAux = tAux.BaseType) {
					foreach (FieldInfo fiAux in tAux.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						int iIndex = goOriginal.m_listComponents.IndexOf(fiAux.GetValue(cClone) as Component);
						if (iIndex >= 0) {
							fiAux.SetValue(cClone, goClone.m_listComponents[iIndex]);
						}
					}
				}
			}
			goClone.transform = goClone.GetComponent<Transform>();
			goClone.transform.position = position;
			goClone.transform.rotation = rotation;
			foreach (Component cClone in goClone.m_listComponents) {
				Host.Call(cClone, "Awake");
			}
			if (original is GameObject) {
				return goClone;
			}
			return goClone.m_listComponents[goOriginal.m_listComponents.IndexOf((Component)original)];
		}
		
		/// <summary>
		/// Marks the object, and for a GameObject its components; Host removes them at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.m_bDestroyed = true;
			if (obj is GameObject) {
				foreach (Component cAux in ((GameObject)obj).m_listComponents) {
					cAux.m_bDestroyed = true;
				}
			}
		}
	}
	
	public class GameObject: Object {
		public bool active = true;
		public Transform transform;
		internal List<Component> m_listComponents = new List<Component>();
		
		public GameObject(string sName) {
			name = sName;
			transform = AddComponent<Transform>();
			Host.Objects.Add(this);
		}
		
		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}
		
		public T AddComponent<T>() where T: Component, new() {
			T cComponent = new T();
			cComponent.gameObject = this;
			cComponent.name = name;
			m_listComponents.Add(cComponent);
			if (cComponent is MonoBehaviour) {
				Host.Behaviours.Add(cComponent as MonoBehaviour);
			}
			Host.Call(cComponent, "Awake");
			return cComponent;
		}
		
		public T GetComponent<T>() where T: Component {
			foreach (Component cAux in m_listComponents) {
				if (cAux is T && !cAux.m_bDestroyed) {
					return (T)cAux;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Finds an active object by name.
		/// </summary>
		public static GameObject Find(string sName) {
			return Host.Objects.Find(goAux => goAux.active && !goAux.m_bDestroyed && goAux.name == sName);
		}
		
		/// <summary>
		/// Calls the method of that name, public or private, on every component of this object.
		/// </summary>
		public void SendMessage(string sMethodName) {
			foreach (Component cAux in m_listComponents.ToArray()) {
				Host.Call(cAux, sMethodName);
			}
		}
		
		public void SendMessage(string sMethodName, object oValue) {
			foreach (Component cAux in m_listComponents.ToArray()) {
				Host.Call(cAux, sMethodName, oValue);
			}
		}
	}
	
	public class Component: Object {
		public GameObject gameObject;
		
		public Transform transform {
			get { return gameObject.transform; }
		}
	}
	
	public class Transform: Component {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		
		public void Translate(float fX, float fY, float fZ) {
			position = position + new Vector3(fX, fY, fZ);
		}
	}
	
	public class MonoBehaviour: Component {
		
		public void Invoke(string sMethodName, float fTime) {
			Host.Invokes.Add((Time.time + fTime, this, sMethodName));
		}
	}
	
	public class AudioClip: Object {
		public AudioClip(string sName) {
			name = sName;
		}
	}
	
	/// <summary>
	/// Keeps and prints each clip played.
	/// </summary>
	public class AudioSource: Component {
		public List<AudioClip> Played = new List<AudioClip>();
		
		public void PlayOneShot(AudioClip acClip) {
			Played.Add(acClip);
			Console.WriteLine("  sound: " + acClip.name);
		}
	}
	
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		
		public Vector3(float fX, float fY, float fZ) {
			x = fX;
			y = fY;
			z = fZ;
		}
		
		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}
		
		public static Vector3 operator +(Vector3 v3A, Vector3 v3B) {
			return new Vector3(v3A.x + v3B.x, v3A.y + v3B.y, v3A.z + v3B.z);
		}
		
		public static Vector3 operator -(Vector3 v3A, Vector3 v3B) {
			return new Vector3(v3A.x - v3B.x, v3A.y - v3B.y, v3A.z - v3B.z);
		}
		
		public static Vector3 operator *(Vector3 v3A, float fScale) {
			return new Vector3(v3A.x * fScale, v3A.y * fScale, v3A.z * fScale);
		}
	}
	
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static readonly Quaternion identity = new Quaternion();
		
		public static Quaternion Euler(float fX, float fY, float fZ) {
			return new Quaternion { eulerAngles = new Vector3(fX, fY, fZ) };
		}
	}
	
	public struct Color {
		public float r, g, b, a;
		public static readonly Color yellow = new Color(1f, 0.92156863f, 0.015686275f, 1f);
		public static readonly Color red = new Color(1f, 0f, 0f, 1f);
		
		public Color(float fR, float fG, float fB, float fA) {
			r = fR;
			g = fG;
			b = fB;
			a = fA;
		}
		
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
	
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}
	
	public static class Random {
		private static System.Random m_rRandom = new System.Random();
		
		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int iMin, int iMax) {
			return m_rRandom.Next(iMin, iMax);
		}
		
		/// <summary>
		/// The upper bound is included.
		/// </summary>
		public static float Range(float fMin, float fMax) {
			return fMin + (float)m_rRandom.NextDouble() * (fMax - fMin);
		}
	}
	
	/// <summary>
	/// Kept in memory only.
	/// </summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, object> m_dictPrefs = new Dictionary<string, object>();
		
		public static int GetInt(string sKey, int iDefault = 0) {
			return m_dictPrefs.ContainsKey(sKey) ? (int)m_dictPrefs[sKey] : iDefault;
		}
		
		public static void SetInt(string sKey, int iValue) {
			m_dictPrefs[sKey] = iValue;
		}
		
		public static float GetFloat(string sKey, float fDefault = 0f) {
			return m_dictPrefs.ContainsKey(sKey) ? (float)m_dictPrefs[sKey] : fDefault;
		}
		
		public static void SetFloat(string sKey, float fValue) {
			m_dictPrefs[sKey] = fValue;
		}
	}
	
	/// <summary>
	/// Editor icons; nothing is drawn here.
	/// </summary>
	public static class Gizmos {
		public static void DrawIcon(Vector3 v3Center, string sName) {
		}
	}
	
	/// <summary>
	/// The engine's frame loop: the stand-in's own part.
	/// </summary>
	public static class Host {
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<(float fTime, MonoBehaviour mbTarget, string sMethodName)> Invokes = new List<(float, MonoBehaviour, string)>();
		private static readonly HashSet<MonoBehaviour> m_setStarted = new HashSet<MonoBehaviour>();
		
		/// <summary>
		/// Runs one frame: Start once on each behaviour not yet started, then Update, then the
		/// Invoke calls that are due, then removes what was destroyed.
		/// </summary>
		public static void Frame(float fSeconds) {
			Time.deltaTime = fSeconds;
			Time.time += fSeconds;
			foreach (MonoBehaviour mbAux in Behaviours.ToArray()) {
				if (IsRunning(mbAux) && m_setStarted.Add(mbAux)) {
					Call(mbAux, "Start");
				}
			}
			foreach (MonoBehaviour mbAux in Behaviours.ToArray()) {
				if (IsRunning(mbAux) && m_setStarted.Contains(mbAux)) {
					Call(mbAux, "Update");
				}
			}
			foreach ((float fTime, MonoBehaviour mbTarget, string sMethodName) tInvoke in Invokes.ToArray()) {
				if (tInvoke.fTime <= Time.time) {
					Invokes.Remove(tInvoke);
					if (!tInvoke.mbTarget.m_bDestroyed) {
						Call(tInvoke.mbTarget, tInvoke.sMethodName);
					}
				}
			}
			Objects.RemoveAll(goAux => goAux.m_bDestroyed);
			Behaviours.RemoveAll(mbAux => mbAux.m_bDestroyed);
			foreach (GameObject goAux in Objects) {
				goAux.m_listComponents.RemoveAll(cAux => cAux.m_bDestroyed);
			}
		}
		
		/// <summary>
		/// Empties the scene, the clock and the prefs.
		/// </summary>
		public static void Reset() {
			Objects.Clear();
			Behaviours.Clear();
			Invokes.Clear();
			m_setStarted.Clear();
			PlayerPrefs.m_dictPrefs.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
		}
		
		private static bool IsRunning(MonoBehaviour mbBehaviour) {
			return !mbBehaviour.m_bDestroyed && mbBehaviour.gameObject.active;
		}
		
		internal static void Call(Component cTarget, string sMethodName, params object[] arrArgs) {
			foreach (MethodInfo miAux in cTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (miAux.Name == sMethodName && miAux.GetParameters().Length == arrArgs.Length) {
					miAux.Invoke(cTarget, BindingFlags.DoNotWrapExceptions, null, arrArgs, null);
					return;
				}
			}
		}
	}
}
