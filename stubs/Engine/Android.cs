// Stand-in for the phone, reached through the engine's AndroidJavaClass and AndroidJavaObject:
// only the Android classes the scripts use. An Intent keeps its action, type and extras; the
// current activity prints the intent it is asked to start; the external storage directory is a
// folder the host sets; the media scanner prints the files it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>The phone's external storage, set by the host.</summary>
		public static string externalStorageDirectory;

		protected readonly string className;
		string value;
		string action;
		string type;
		AndroidJavaObject wrapped;
		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		/// <summary>
		/// The arguments are ignored in this stub, unlike Unity, which passes them to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		AndroidJavaObject(string className, string value) : this(className)
		{
			this.value = value;
		}

		public void Call(string methodName, params object[] args)
		{
			Call<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (className + "." + methodName)
			{
			case "android.content.Intent.setAction":
				action = (string)args[0];
				return (T)(object)this;
			case "android.content.Intent.setType":
				type = (string)args[0];
				return (T)(object)this;
			case "android.content.Intent.putExtra":
				extras[(string)args[0]] = args[1];
				return (T)(object)this;
			case "android.app.Activity.startActivity":
				// Only printed here; unlike on a phone, no activity is launched.
				Debug.Log("startActivity " + args[0]);
				return default(T);
			case "java.io.File.getAbsolutePath":
				return (T)(object)value;
			}
			// Any class and method not listed throws NotSupportedException in this stub, where
			// Unity would call the Java method through JNI.
			throw new NotSupportedException(className + "." + methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			CallStatic<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			switch (className + "." + methodName)
			{
			case "android.content.Intent.createChooser":
				return (T)(object)new AndroidJavaObject("android.content.Intent", (string)null) { action = "android.intent.action.CHOOSER", wrapped = (AndroidJavaObject)args[0], extras = { ["android.intent.extra.TITLE"] = args[1] } };
			case "android.net.Uri.parse":
				return (T)(object)new AndroidJavaObject("android.net.Uri", (string)args[0]);
			case "android.os.Environment.getExternalStorageDirectory":
				return (T)(object)new AndroidJavaObject("java.io.File", externalStorageDirectory);
			case "android.media.MediaScannerConnection.scanFile":
				// The paths are only printed; nothing is scanned as it would be on a phone.
				Debug.Log("scanFile " + string.Join(", ", (string[])args[1]));
				return default(T);
			}
			throw new NotSupportedException(className + "." + methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			switch (className + "." + fieldName)
			{
			case "android.content.Intent.ACTION_SEND":
				return (T)(object)"android.intent.action.SEND";
			case "android.content.Intent.EXTRA_TEXT":
				return (T)(object)"android.intent.extra.TEXT";
			case "android.content.Intent.EXTRA_STREAM":
				return (T)(object)"android.intent.extra.STREAM";
			case "com.unity3d.player.UnityPlayer.currentActivity":
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			throw new NotSupportedException(className + "." + fieldName);
		}

		public override string ToString()
		{
			if (className != "android.content.Intent")
			{
				return value ?? className;
			}
			string text = "Intent(action=" + action + (type != null ? ", type=" + type : "");
			text += string.Concat(extras.Select(pair => ", " + pair.Key + "=" + pair.Value));
			return text + (wrapped != null ? ", " + wrapped : "") + ")";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
