// Stand-in for the game engine's player loop, driven by the host: scene loading, Awake, Start,
// Update, coroutines, tweens and end-of-frame destruction, one frame per call. The host also
// resets the whole scene here, with every static of the scripts, as a fresh launch of the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		/// <summary>In the order they were added, which is the order they start and update in.</summary>
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<WWW> requests = new List<WWW>();
		internal static bool loading;
		internal static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Game time of one frame, in seconds.</summary>
		public static float frameTime = 0.04f;

		/// <summary>
		/// What the screen shows for ReadPixels, Screen.width x Screen.height colours from the bottom
		/// row; a plain grey frame when not set.
		/// </summary>
		public static Color[] screen;

		/// <summary>Everything printed since the last reset: logs, opened links, shares, sends.</summary>
		public static List<string> printed = new List<string>();

		/// <summary>Exceptions thrown by scripts since the last reset, as the engine logs them.</summary>
		public static List<Exception> errors = new List<Exception>();

		/// <summary>Where printed lines go besides the list; the console unless the host says otherwise.</summary>
		public static Action<string> output = Console.WriteLine;

		/// <summary>
		/// A fresh launch: the scene emptied and the statics of the engine stand-ins and of the given
		/// script assemblies set back to their initial values, as the engine's domain reload does.
		/// </summary>
		public static void Reset(string persistentDataPath, string streamingAssetsPath, int width, int height, params Assembly[] scripts)
		{
			Action<string> keptOutput = output;
			foreach (Assembly assembly in scripts.Prepend(typeof(EngineHost).Assembly).Distinct())
			{
				foreach (Type type in assembly.GetTypes())
				{
					ReloadStatics(type);
				}
			}
			output = keptOutput;
			Application.persistentDataPath = persistentDataPath;
			Application.streamingAssetsPath = streamingAssetsPath;
			Screen.width = width;
			Screen.height = height;
		}

		static void ReloadStatics(Type type)
		{
			if (type.ContainsGenericParameters)
			{
				return;
			}
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// Reflection runs a static constructor once only; a call from emitted code runs it again.
				var rerun = new DynamicMethod("Reload" + type.Name, null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}

		/// <summary>Objects built inside Load wake together at its end, as a scene loads.</summary>
		public static void Load(Action build)
		{
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					go.AwakeTree();
				}
			}
		}

		/// <summary>Takes the object out of the scene: it is a prefab, not found and not updated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		/// <summary>All the objects of the scene, inactive ones too.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.transform.root.gameObject.prefab);
		}

		public static int pendingRequests
		{
			get { return requests.Count(r => !r.isDone); }
		}

		/// <summary>Waits, at most that long, for a pending web request to finish.</summary>
		public static void WaitForRequests(TimeSpan timeout)
		{
			Task[] pending = requests.Where(r => !r.isDone).Select(r => r.task).ToArray();
			if (pending.Length > 0)
			{
				Task.WaitAny(pending, timeout);
			}
		}

		/// <summary>One frame: Start where due, Update, coroutines, tweens, end of frame, destruction.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			MonoBehaviour[] running = behaviours.ToArray();
			foreach (MonoBehaviour b in running)
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					object result = Call(b, "Start");
					if (result is IEnumerator routine)
					{
						b.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour b in running)
			{
				if (b.started && Runs(b))
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				object waiting = c.routine.Current;
				if (c.stepFrame < frameCount && (waiting == null || (waiting is WWW www && www.isDone)))
				{
					Step(c, false);
				}
			}
			DG.Tweening.DOTween.Step(frameTime);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.routine.Current is WaitForEndOfFrame && !(c.stepFrame == frameCount && c.stepAtEnd))
				{
					Step(c, true);
				}
			}
			foreach (Object o in toDestroy.ToArray())
			{
				DestroyNow(o);
			}
			toDestroy.Clear();
		}

		static bool Runs(MonoBehaviour b)
		{
			return b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = found;
			}
			return found;
		}

		static object Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c, false);
			return c;
		}

		static void Step(Coroutine c, bool atEnd)
		{
			c.stepFrame = frameCount;
			c.stepAtEnd = atEnd;
			bool more;
			try
			{
				more = c.owner && c.owner.gameObject.activeInHierarchy && c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(c);
			}
		}

		static void DestroyNow(Object o)
		{
			o.destroyed = true;
			if (o is GameObject go)
			{
				go.transform.Attach(null);
				foreach (Component c in go.GetComponentsInChildren<Component>(true))
				{
					c.destroyed = true;
					c.gameObject.destroyed = true;
				}
				objects.RemoveAll(x => x.destroyed);
				behaviours.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
			}
		}

		internal static void Print(string line)
		{
			printed.Add(line);
			output(line);
		}

		public static void LogException(Exception e)
		{
			errors.Add(e);
			Print(e.ToString());
		}
	}
}
