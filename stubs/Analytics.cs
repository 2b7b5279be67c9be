// Stand-ins for the analytics (Mixpanel) and install-tracking (MATBinding) libraries. Nothing
// is sent anywhere: each call prints what would be sent.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Mixpanel
{
	public static string Token;
	static string distinctID;
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

	/// <summary>Drawn at the first launch and kept in the player's data folder, as the library keeps it on the phone.</summary>
	public static string DistinctID
	{
		get
		{
			if (distinctID == null)
			{
				string file = Path.Combine(Application.persistentDataPath, "mixpanel-distinct-id");
				if (!File.Exists(file))
				{
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				distinctID = File.ReadAllText(file);
			}
			return distinctID;
		}
	}

	public static void SendEvent(string eventName)
	{
		SendEvent(eventName, new Dictionary<string, object>());
	}

	public static void SendEvent(string eventName, IDictionary<string, object> properties)
	{
		var all = new Dictionary<string, object>(SuperProperties);
		foreach (KeyValuePair<string, object> pair in properties)
		{
			all[pair.Key] = pair.Value;
		}
		Debug.Log("Mixpanel event " + eventName + " " + MiniJSON.Json.Serialize(all) + " token " + Token);
	}

	public static void SendUser(IDictionary<string, object> properties)
	{
		Debug.Log("Mixpanel user " + DistinctID + " " + MiniJSON.Json.Serialize(properties));
	}
}

public static class MATBinding
{
	public static void Init(string advertiserId, string conversionKey)
	{
		Debug.Log("MAT init " + advertiserId + " " + conversionKey);
	}

	public static void SetExistingUser(bool isExistingUser)
	{
		Debug.Log("MAT existing user " + isExistingUser);
	}

	public static void SetUserId(string userId)
	{
		Debug.Log("MAT user id " + userId);
	}

	public static void MeasureSession()
	{
		Debug.Log("MAT measure session");
	}
}
