// The host that runs the app on the stand-ins, as the engine would: it builds the scene, runs the
// player loop at 25 frames a second of game time, and turns one command a line from standard
// input into the calls the engine would make. After each command it runs frames until no web
// request is pending and at least a second has passed, then prints the current screen.
//
//   <object> <Component>.<method> [argument]   a tap on a control
//   type <object> <text>                       text typed into that object's InputField
//   see <target> | lose <target>               the camera finds or loses a target
//   press <seconds>                            a finger on the record button for that long
//   pinch <factor>                             two fingers spread by that factor, then lifted
//   orient <DeviceOrientation> | wait <seconds> | show <object> | quit
//
// An object named in a command may end in #N for the N-th object of that name (#1 the first).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class App
{
	public static void Main(string[] args)
	{
		string server = "http://127.0.0.1:5080";
		string data = "player-data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server")
			{
				server = args[i + 1];
			}
			else if (args[i] == "--data")
			{
				data = args[i + 1];
			}
		}
		App app = Launch(server, Path.GetFullPath(data));
		string line;
		while ((line = Console.ReadLine()) != null && app.Execute(line))
		{
		}
	}

	/// <summary>A launch of the app: a fresh scene on the persistent data in that folder.</summary>
	public static App Launch(string server, string data)
	{
		Directory.CreateDirectory(Path.Combine(data, "sdcard"));
		EngineHost.Reset(data, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), 1080, 1920, typeof(CodeScript).Assembly);
		AndroidJavaObject.externalStorageDirectory = Path.Combine(data, "sdcard");
		EngineHost.Load(() => HostScene.Build(server.TrimEnd('/')));
		var app = new App();
		app.RunUntilIdle();
		app.PrintScreen();
		return app;
	}

	/// <summary>
	/// An object of the scene by name, an active one first; "name#N" is the N-th object of that name
	/// in the scene's order.
	/// </summary>
	public GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		var named = EngineHost.SceneObjects().Where(go => go.name == parts[0]);
		if (parts.Length > 1)
		{
			return named.ElementAtOrDefault(int.Parse(parts[1]) - 1);
		}
		return named.OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
	}

	/// <summary>Frames for that much game time, each waiting up to a frame's time for the web.</summary>
	public void Run(float seconds)
	{
		float end = Time.time + seconds - EngineHost.frameTime / 2;
		while (Time.time < end || EngineHost.pendingRequests > 0)
		{
			EngineHost.WaitForRequests(TimeSpan.FromSeconds(EngineHost.frameTime));
			EngineHost.Frame();
		}
	}

	public void RunUntilIdle()
	{
		Run(1);
	}

	void PrintScreen()
	{
		GameObject screen = GameObject.FindGameObjectWithTag("ActualScreen");
		Console.WriteLine("> " + (screen != null ? screen.name : "(no screen)"));
	}

	/// <summary>Carries out one command; false on quit.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		try
		{
			switch (words[0])
			{
			case "quit":
				return false;
			case "type":
				Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
				break;
			case "see":
			case "lose":
				TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().First(tb => tb.TrackableName == words[1])
					.SetInView(words[0] == "see");
				break;
			case "press":
				Press(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "pinch":
				Pinch(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "orient":
				Input.deviceOrientation = Enum.Parse<DeviceOrientation>(words[1]);
				break;
			case "wait":
				Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(Find(words[1]).transform, "");
				break;
			default:
				Tap(Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
				break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot do that: " + e.Message);
		}
		RunUntilIdle();
		PrintScreen();
		return true;
	}

	/// <summary>Calls a public method of a component, as the engine's UI events do.</summary>
	void Tap(GameObject target, string componentAndMethod, string argument)
	{
		string[] parts = componentAndMethod.Split('.');
		Component component = target.GetComponentsInChildren<Component>(true).First(c => c.gameObject == target && c.GetType().Name == parts[0]);
		MethodInfo method = component.GetType().GetMethod(parts[1]);
		object[] arguments = method.GetParameters().Select(p => Convert.ChangeType(argument ?? string.Empty, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		try
		{
			method.Invoke(component, arguments);
		}
		catch (TargetInvocationException e)
		{
			EngineHost.LogException(e.InnerException);
		}
	}

	/// <summary>A finger down on the record button, held for that long, then lifted.</summary>
	public void Press(float seconds)
	{
		RecordButtonScript record = Find("Capture").GetComponent<RecordButtonScript>();
		record.TouchBegin();
		Touch touch = new Touch { position = new Vector2(540, 200), phase = TouchPhase.Began };
		float end = Time.time + seconds;
		do
		{
			Input.touches = new[] { touch };
			EngineHost.Frame();
			touch.phase = TouchPhase.Stationary;
		}
		while (Time.time < end);
		touch.phase = TouchPhase.Ended;
		Input.touches = new[] { touch };
		record.TouchEnd();
		EngineHost.Frame();
		Input.touches = new Touch[0];
	}

	/// <summary>Two fingers put down, spread by that factor, then lifted.</summary>
	public void Pinch(float factor)
	{
		Vector2 center = new Vector2(540, 960);
		Vector2 apart = new Vector2(100, 0);
		Input.touches = new[] { new Touch { position = center - apart, phase = TouchPhase.Began }, new Touch { position = center + apart, phase = TouchPhase.Began } };
		EngineHost.Frame();
		Input.touches = new[] { new Touch { position = center - apart * factor, phase = TouchPhase.Moved }, new Touch { position = center + apart * factor, phase = TouchPhase.Moved } };
		EngineHost.Frame();
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// The subtree as a person would see it: active objects, places, scales and UI sizes, texts,
	/// images and a button's pressed sprite, a sprite by its name where it has one.
	/// </summary>
	void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		string line = indent + t.name + " at " + t.localPosition + " scale " + t.localScale;
		Text text = t.GetComponent<Text>();
		InputField field = t.GetComponent<InputField>();
		Image image = t.GetComponent<Image>();
		Renderer renderer = t.GetComponent<Renderer>();
		Button button = t.GetComponent<Button>();
		if (t is RectTransform rect)
		{
			line += " size " + rect.sizeDelta;
		}
		if (text != null)
		{
			line += " text \"" + text.text + "\"" + (text.color.a == 0 ? " (faded out)" : "");
		}
		if (field != null)
		{
			line += " field \"" + field.text + "\"";
		}
		if (image != null)
		{
			line += image.enabled && image.sprite != null ? " image " + SpriteName(image.sprite) : " no image";
		}
		if (button != null && button.spriteState.pressedSprite != null)
		{
			line += " pressed " + SpriteName(button.spriteState.pressedSprite);
		}
		if (renderer != null)
		{
			line += renderer.enabled ? " drawn in " + renderer.sharedMaterial : " not drawn";
		}
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), indent + "  ");
		}
	}

	static string SpriteName(Sprite sprite)
	{
		return string.IsNullOrEmpty(sprite.name) ? sprite.rect.width + "x" + sprite.rect.height : sprite.name;
	}
}
