/*
 * Builds the scrollable favorites list from the JSON favorites file in persistent storage,
 * creating that file as an empty object if it is absent. LoadFavorites first locks auto-rotation
 * to the current device orientation, then clears old rows, then instantiates one prefab row per
 * valid entry and hands each row's FavoriteScript the stored fields and the shared SceneLoader.
 * Finally it sizes and positions the content rect so it scrolls only when the rows are taller than
 * the parent. Quitting re-enables all four auto-rotation directions.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using MiniJSON;
using System.Collections.Generic;

public class FavoritesLoaderScript : MonoBehaviour {

	public GameObject favoritePrefab;
	public Transform transformParent;

	public SceneLoader	  loader;

	public Text noFavorites;

	public RectTransform rectTransformCached;

	public void LoadFavorites()
	{
		// Only the orientation reported now stays allowed for auto-rotation; FaceUp, FaceDown and
		// Unknown match no branch, so the previous settings are left as they were.
		if (Input.deviceOrientation == DeviceOrientation.Portrait)
		{
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = false;
			
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToLandscapeLeft = false;
		}
		else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = true;

			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToLandscapeLeft = false;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;

			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToLandscapeLeft = true;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = false;
		}

		// Destroy previous Children
		for(int i=1 ; i < transformParent.childCount ; i++)
		{
			// The index starts at 1, so child 0 of the parent is kept; Destroy takes effect only
			// at the end of the frame.
			Destroy(transformParent.GetChild(i).gameObject);
		}

		float heightParent = rectTransformCached.rect.height;
		// The content size is zeroed here and recomputed at the end from the number of rows
		// placed.
		rectTransformCached.sizeDelta = new Vector2(0, 0);

		// Writing "{}" on first run means the read below always finds a file holding an object;
		// the other scripts in this document use the same path.
		if(!File.Exists(Application.persistentDataPath + "/Zennerix-Favorites.json"))
		{
			File.WriteAllText(Application.persistentDataPath + "/Zennerix-Favorites.json", "{}");
		}

		string jsonString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Favorites.json");

		Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;

		int widthItem = Screen.width;
		// The height is cast to int, dropping the fraction: with Screen.height 1000 a row is 154
		// pixels in portrait and 229 in landscape.
		float heightItem = (int)(0.15442279f * Screen.height);

		if(Screen.width > Screen.height)
		{
			heightItem = (int)(0.2293853f*Screen.height);
		}


		
		float posItemY = 0;
		if(dict.Count > 0)
		{
			foreach(KeyValuePair<string, object> favorite in dict)
			{
				string targetName = favorite.Key;
				Dictionary<string, object> infos = favorite.Value as Dictionary<string, object>;

				// Skip the favorite if it is not valid
				if(!infos.ContainsKey("displayProductType") || !infos.ContainsKey("id"))
					continue;
				
				GameObject favoriteItem = (GameObject)Instantiate(favoritePrefab);
				FavoriteScript favoriteScript = favoriteItem.GetComponent<FavoriteScript>();
				// Only displayProductType and id are checked above, so the remaining fields are
				// cast directly; ToString accepts whatever numeric type the parser produced for
				// id.
				favoriteScript.author = (string)infos["author"];
				favoriteScript.title = (string)infos["title"];
				favoriteScript.displayProductType = (string)infos["displayProductType"];
				favoriteScript.link = (string)infos["link"];
				favoriteScript.imagePath = (string)infos["imagePath"];
				favoriteScript.id = infos["id"].ToString();
				favoriteScript.targetName = targetName;
				favoriteScript.loader = this.loader;
				
				RectTransform favoriteItemRect = favoriteItem.GetComponent<RectTransform>();
				favoriteItem.transform.SetParent(transformParent, false);

				// Rows stack downward from y 0, so row n sits at -n*heightItem and posItemY ends
				// as minus the total row height.
				favoriteItemRect.anchoredPosition = new Vector2(0f, posItemY);
				favoriteItemRect.sizeDelta = new Vector2(widthItem, heightItem);
				posItemY-= heightItem;
			}
			// The label is hidden whenever the file has any entry, even one skipped above.
			noFavorites.color = new Color(0, 0, 0, 0);
		}
		else
		{
			noFavorites.color = Color.white;
		}

		heightParent = ((RectTransform)transformParent).rect.size.y;
		// Example: 5 rows of 200 in a 600-high parent give posItemY -1000, so sizeDelta.y is 400
		// and anchoredPosition.y is -(1000+200-600)/2 = -300.
		if(heightParent + posItemY >= 0) // not enough item to scroll
		{
			rectTransformCached.sizeDelta = new Vector2(0, 0);
			rectTransformCached.anchoredPosition = new Vector2(0f, -heightParent*0.5f);
		}
		else // enough item to scroll
		{
			rectTransformCached.sizeDelta = new Vector2(0, -posItemY-heightParent);
			rectTransformCached.anchoredPosition = new Vector2(0f, -(-posItemY+heightItem-heightParent)*0.5f);
		}


	}

	public void Quitting()
	{
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
	}
}
