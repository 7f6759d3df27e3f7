// Stands in for the Unity engine's player loop, which the host (example/, tests/) drives: scene
// loads, Awake/OnEnable/Start/Update, coroutines, invokes, tweens, input, camera and ray tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly string[] levels = { "boot", "home", "map", "game" };
		internal static int building;
		internal static string pendingLevel;
		internal static double time;

		/// <summary>The length of one frame in seconds.</summary>
		public static float step = 1f / 30;
		public static string scene { get; private set; }
		public static Action<string> Print = Console.WriteLine;

		public static IEnumerable<GameObject> Roots()
		{
			return objects.FindAll(o => o.transform.parent == null);
		}

		/// <summary>Unloads what was not kept and builds the named scene.</summary>
		public static void Load(string name)
		{
			foreach (GameObject go in Roots())
				if (!go.kept) DestroyNow(go);
			scene = name;
			Print("scene: " + name);
			building++;
			Scenes.Build(name);
			building--;
			foreach (GameObject go in Roots()) Sync(go);
			// Each live behaviour gets the scene's place in levels, so "map" gives 2 and an
			// unlisted name gives -1. Unity passes the scene's build index.
			foreach (MonoBehaviour b in Live()) Call(b, "OnLevelWasLoaded", Array.IndexOf(levels, name));
		}

		public static void Step()
		{
			time += step;
			Time.deltaTime = step;
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.live)
				{
					b.started = true;
					Call(b, "Start");
				}
			tk2dUIItem.Poll();
			foreach (MonoBehaviour b in Live())
				if (b.started && b.live) Call(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner) routines.Remove(r);
				else if (time >= r.resume - 1e-4) r.Next();
			foreach (Repeat r in invokes.ToArray())
				if (!r.owner) invokes.Remove(r);
				else if (time >= r.due - 1e-4 && invokes.Contains(r))
				{
					r.due += r.rate;
					Call(r.owner, r.method);
				}
			DG.Tweening.Tweener.StepAll();
			foreach (Object o in doomed.ToArray())
			{
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !c.destroyed)
				{
					c.destroyed = true;
					Sync(c.gameObject);
					c.gameObject.components.Remove(c);
				}
			}
			doomed.Clear();
			Input.Clear();
			if (pendingLevel != null)
			{
				string next = pendingLevel;
				pendingLevel = null;
				Load(next);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / step); i++) Step();
		}

		/// <summary>Presses for one frame and releases for one frame at a screen pixel.</summary>
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = true;
			Step();
			Input.up = true;
			Step();
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Step();
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			go.destroyed = true;
			Sync(go);
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			go.transform.Detach();
		}

		/// <summary>Brings each behaviour under go in line with its object: Awake and OnEnable, or OnDisable.</summary>
		internal static void Sync(GameObject go)
		{
			if (building > 0) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b)) continue;
				bool on = !go.destroyed && !b.destroyed && b.enabled && go.activeInHierarchy;
				if (on && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if (on != b.live)
				{
					b.live = on;
					Call(b, on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.live) all.Add(b);
			return all;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m != null) Invoke(c, m, m.GetParameters().Length == 0 ? null : args);
		}

		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		/// <summary>Runs a callback of the game's; an exception prints one line and the frame goes on.</summary>
		internal static void Safe(Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Print("error: " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, body = routine };
			routines.Add(r);
			r.Next();
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resume;

			public void Next()
			{
				bool more = false;
				Safe(() => more = body.MoveNext());
				if (!more) routines.Remove(this);
				else resume = time + (body.Current is WaitForSeconds w ? w.seconds : step);
			}
		}

		internal class Repeat
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public double due;
			public readonly float rate;

			public Repeat(MonoBehaviour owner, string method, double due, float rate)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
				this.rate = rate;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 1152;
		public static int height = 768;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>
		/// Any button other than 0 always reads false here, while Unity reports the right and
		/// middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void Clear()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// This is fixed to LinuxPlayer whatever the host, unlike Unity, which reports the platform
		/// it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				// The language comes from LC_ALL, or else LANG: any value starting with "zh" gives
				// Chinese and everything else English. Unity asks the operating system instead.
				return lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}
	}

	/// <summary>An orthographic camera showing the 11.52 x 7.68 design view fitted to the screen.</summary>
	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				// This takes the first active object that holds a Camera. Unity instead returns
				// the first enabled camera tagged MainCamera.
				GameObject go = Engine.objects.Find(o => o.GetComponent<Camera>() != null && o.activeInHierarchy);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Unity scales an orthographic view by the camera's size and the screen height, but here
		/// the scale is fixed so that the 11.52 x 7.68 view covers the screen. For example, 800x600
		/// gives max(69.44, 78.13) = 78.13 pixels a unit, so the width is cropped.
		/// </summary>
		static float PixelsPerUnit { get { return Math.Max(Screen.width / 11.52f, Screen.height / 7.68f); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1)); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest (smallest z) enabled box on an active object that holds the ray's x,y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 p = go.transform.position, s = Vector3.Scale(box.size, go.transform.lossyScale);
				// Only x and y are tested, against a box scaled by lossyScale, so a box of 0.7 at
				// x 1 takes x from 0.65 to 1.35. Rotation, the ray's direction and its length play
				// no part, unlike Unity's cast through 3D space.
				if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(s.y) / 2 && p.z < nearest)
				{
					nearest = p.z;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
