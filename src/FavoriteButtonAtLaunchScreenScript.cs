/*
 * Decides at start whether the favorites button shows with the first code. It creates an empty
 * favorites file "{}" when none exists. It keeps visibleAtFirstCode only if some entry holds both
 * "displayProductType" and "id"; an empty or incomplete list sets it false.
 */
using UnityEngine;
using System.IO;
using MiniJSON;
using System.Collections.Generic;

public class FavoriteButtonAtLaunchScreenScript : MonoBehaviour {

	private	VisibilityManagerScript vms;
	// Use this for initialization
	void Start () {
		vms = GetComponent<VisibilityManagerScript>();
		if(!File.Exists(Application.persistentDataPath + "/Zennerix-Favorites.json"))
		{
			Hide();
			File.WriteAllText(Application.persistentDataPath + "/Zennerix-Favorites.json", "{}");
		}
		
		string json = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Favorites.json");
		Dictionary<string, object> favorites = (Dictionary<string, object>)Json.Deserialize(json);

		if (favorites.Count > 0)
		{
			foreach(KeyValuePair<string, object> kvp in favorites)
			{
				Dictionary<string, object> info = (Dictionary<string, object>)kvp.Value;
				
				if(!info.ContainsKey ("displayProductType") || !info.ContainsKey ("id"))
					continue;
				
				return ;
			}
		}
		Hide();
	}
	
	private void Hide()
	{
		vms.visibleAtFirstCode = false;
	}
}
