/*
 * Fills one favorite entry's title, author and product type texts, and loads its saved image from
 * persistent storage into a sprite. Buy opens the product link. ViewThisZennerix reruns the stored
 * code through CodeScript.GetCode, the same path as a typed code.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class FavoriteScript : MonoBehaviour {
	
	public	GameObject imageZennerix;
	
	public	GameObject textTitle;
	public	GameObject textAuthor;
	public	GameObject textOrigin;
	
	public	string id;
	public	string imagePath;
	public	string title;
	public	string author;
	public	string displayProductType;
	public	string link;
	public	string targetName;
	
	public SceneLoader loader;
	
	// Use this for initialization
	void Start () {
		//---Textes
		textTitle.GetComponent<Text>().text = title;
		textAuthor.GetComponent<Text>().text = author;
		textOrigin.GetComponent<Text>().text = displayProductType;
		//---Image
		int size = Mathf.Min(Screen.width, Screen.height);
		// The first texture size is one sixth of the shorter screen side, e.g. 1080 x 1920 gives
		// 180 x 180; LoadImage then replaces it.
		int height = (int)((1f/6f)*size);
		int width = (int)((1f/6f)*size);
		
		//Load data from disk
		if(!File.Exists(Application.persistentDataPath + imagePath))
			return;
		var FileData = File.ReadAllBytes(Application.persistentDataPath + imagePath);
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
		texture.LoadImage(FileData);
		Image img = imageZennerix.GetComponent<Image>();
		if(img.sprite!=null)
			GameObject.Destroy(img.sprite);
		img.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
	
	public void Buy(){
		Application.OpenURL (link);
	}
	
	public void ViewThisZennerix(){
		CodeScript.instance.GetCode(targetName);
	}
}
