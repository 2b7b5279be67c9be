/*
 * Holds the title, author, link, id and captured image of the currently recognized target, and
 * toggles that target in the JSON favorites file keyed by targetName. Initialize fills the labels
 * and picks the favorite sprite from the file; AddToFavorite removes or adds the entry, reports
 * the change and the full id list to Mixpanel, and on adding saves a square thumbnail. Buy and
 * ShareLink open the Android share chooser with the link.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MiniJSON;
using System.IO;
using System.Collections.Generic;

public class InfosTargetScript : MonoBehaviour {

	public static InfosTargetScript instance;

	public GameObject textTitle;
	public GameObject textAuthor;
	public GameObject buttonAddToFavorite;

	public Animator buttonFavorites;

	public string author = string.Empty;
	public string title = string.Empty;

	public string targetName;
	public string displayProductType;
	public string link;

	public int imageWidth;
	public int imageHeight;
	public int id;

	public Texture2D image;

	public Sprite spriteNoFav;
	public Sprite spriteFav;

	void Start () {
		instance = this;
	}
	
	/// <summary>
	/// The favorite sprite reflects only whether targetName is a key in the file at the time of the
	/// call.
	/// </summary>
	public void Initialize()
	{
		textTitle.GetComponent<Text>().text = title;
		textAuthor.GetComponent<Text>().text = author;
		
		//Favoris
		if(!File.Exists(Application.persistentDataPath + "/Zennerix-Favorites.json"))
		{
			File.WriteAllText(Application.persistentDataPath + "/Zennerix-Favorites.json", "{}");
		}
		
		string jsonString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Favorites.json");
		
		Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
		if(dict.ContainsKey(targetName))
		{
			buttonAddToFavorite.GetComponent<Image>().sprite = spriteFav;
		}
		else
		{
			buttonAddToFavorite.GetComponent<Image>().sprite = spriteNoFav;
		}
	}

	public void AddToFavorite()
	{
		string jsonString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Favorites.json");

		Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;

		if(dict.ContainsKey(targetName))
		{
			dict.Remove(targetName);
			buttonAddToFavorite.GetComponent<Image>().sprite = spriteNoFav;

			// Event delete Mixpanel

			// Mixpanel: Send New Favorites ID
			List<object> listId = RefreshFavoriteInMixpanel(dict);
			Dictionary<string, object> userFavorites = new Dictionary<string, object>();
			userFavorites.Add("zennerix_id", targetName);
			userFavorites.Add("zennerix_type", displayProductType);
			userFavorites.Add("zennerix_url", link);
			userFavorites.Add("favorites_id", listId);

			Mixpanel.SendEvent("Favorite Removed", userFavorites);
		}
		else
		{
			buttonFavorites.SetTrigger("New");

			Dictionary<string, object> modelFavorite = new Dictionary<string, object>();
			// The new dictionary is added before it is filled; because the entry is the same
			// object, the imagePath set further down is still serialized at the end.
			dict.Add(targetName, modelFavorite);
			modelFavorite["author"] = author;
			modelFavorite["title"] = title;
			modelFavorite["displayProductType"] = displayProductType;
			modelFavorite["link"] = link;
			modelFavorite["id"] = id;

			RefreshFavoriteInMixpanel(dict);

			// Mixpanel: Send New Favorites ID
			List<object> listId = RefreshFavoriteInMixpanel(dict);
			Dictionary<string, object> userFavorites = new Dictionary<string, object>();
			userFavorites.Add("zennerix_id", targetName);
			userFavorites.Add("zennerix_type", displayProductType);
			userFavorites.Add("zennerix_url", link);
			userFavorites.Add("favorites_id", listId);

			Mixpanel.SendEvent("Favorite Added", userFavorites);


			// Sauvegarde locale de l image
			int reduceSize = Mathf.Min(imageWidth, imageHeight);
			Texture2D textureSaved = new Texture2D(reduceSize, reduceSize, TextureFormat.RGBA32, false);
			// Sauvegarde la texture en carré
			if(imageWidth > imageHeight)
			{
				// A centered square is cropped: 800x600 gives side 600 and x offset 400-300 = 100;
				// 600x800 gives y offset 100.
				textureSaved.SetPixels(image.GetPixels((int)(imageWidth/2.00f-imageHeight/2.00f), 0, reduceSize, reduceSize));
			}
			else
			{
				textureSaved.SetPixels(image.GetPixels(0, (int)(imageHeight/2.00f-imageWidth/2.00f), reduceSize, reduceSize));
			}
			textureSaved.Apply();

			// The thumbnail side is a sixth of the screen width: 1080 gives 180x180.
			int reduceImageTo = (int)(0.16666667f*Screen.width);
			TextureScale.Bilinear(textureSaved, reduceImageTo, reduceImageTo);
			byte[] bytes = textureSaved.EncodeToJPG();
			if(!Directory.Exists(Application.persistentDataPath + "/ThumbnailsFavorites/"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/ThumbnailsFavorites/");
			}
			File.WriteAllBytes(Application.persistentDataPath + "/ThumbnailsFavorites/Zennerix-" + targetName + ".jpg", bytes);
			// The path is stored relative to persistentDataPath, with the target name in the file
			// name.
			modelFavorite["imagePath"] = "/ThumbnailsFavorites/Zennerix-" + targetName + ".jpg";

			buttonAddToFavorite.GetComponent<Image>().sprite = spriteFav;
			Destroy(textureSaved); // Destroy uncessary Texture
			// Garbage Collector for Mobile memory
			GC.Collect();
			GC.Collect();
			GC.Collect();
			GC.Collect();
			GC.Collect();
			GC.Collect();
		}
		
		// Both branches end here, so removal and addition are each written back as one whole-file
		// rewrite.
		jsonString = Json.Serialize(dict);
		
		File.WriteAllText(Application.persistentDataPath + "/Zennerix-Favorites.json", jsonString);
	}



	/// <summary>
	/// Gathers every entry's id in dictionary order, sets it as the user's Favorites_Id property
	/// and returns the same list for event payloads.
	/// </summary>
	public List<object> RefreshFavoriteInMixpanel(Dictionary<string, object> favorites)
	{
		List<object> listId = new List<object>();
		foreach(KeyValuePair<string, object> favorite in favorites)
		{
			Dictionary<string, object> favoriteInfos = favorite.Value as Dictionary<string, object>;
			listId.Add(favoriteInfos["id"]);
		}
		
		Dictionary<string, object> user_jsonMixpanel = new Dictionary<string, object>();
		user_jsonMixpanel.Add("Favorites_Id", listId);
		Mixpanel.SendUser(user_jsonMixpanel);

		return listId;
	}

	public void Buy()
	{

		ShareLink(link);
	}

	public void ShareLink(string urlToShare)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		// The share text comes from String.Format with the title as {0} and the URL as {1}.
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), String.Format(PelbenixHooksUnity.messageToShareLink, title, urlToShare));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");                                                                                           
		
		// The intent is wrapped in a chooser titled "Share" and started from Unity's current
		// activity, so these calls work only on the Android player.
		AndroidJavaObject jobject = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share");
		currentActivity.Call("startActivity", jobject);
	}
}
