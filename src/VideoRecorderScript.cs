using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

/// <summary>
/// Records a clip on a long press of the record button, the way PostPhotos takes a photo: frames
/// 1 to 49 of the screen, one each 0.04 s as VideoPlaybackScript plays them back, saved as JPEGs
/// in a folder of their own, listed in the local album and then played on Screen2.
/// </summary>
public class VideoRecorderScript : MonoBehaviour {

	public GameObject photo;
	public GameObject screen2;

	private int nbFrames = 49;
	private float timeBetweenFrames = 0.04f;
	private Texture2D tex;

	public void StartRecord(){
		StartCoroutine("Record");
	}

	IEnumerator Record(){
		// The info panel is hidden and the UI told, as for a photo.
		if(TargetVisibleScript.found)
			TargetVisibleScript.found.SetActive(false);
		TargetVisibleScript.TakingScreenShot();
		yield return null;

		// Clips and photos share one numbering.
		int currentScreenShotId = PlayerPrefs.GetInt("screenId");
		currentScreenShotId++;
		PlayerPrefs.SetInt("screenId", currentScreenShotId);
		string folder = "/Videos/Zennerix-" + currentScreenShotId + "/";
		Directory.CreateDirectory(Application.persistentDataPath + folder);

		int width = Screen.width;
		int height = Screen.height;
		// The previous clip's still is released, as PostPhotos releases its previous capture.
		if(tex != null)
			Destroy(tex);
		tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		float timeBeforeNextFrame = 0;
		for(int i = 1; i <= nbFrames; i++){
			while(timeBeforeNextFrame > 0){
				yield return null;
				timeBeforeNextFrame -= Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();
			File.WriteAllBytes(Application.persistentDataPath + folder + i + ".jpg", tex.EncodeToJPG());
			timeBeforeNextFrame = timeBetweenFrames;
		}

		// The first frame is the still and gives the thumbnail, as a photo does.
		string file = folder + "1.jpg";
		tex.LoadImage(File.ReadAllBytes(Application.persistentDataPath + file));
		PostPhotos.SaveThumbnail(tex, folder + "thumbnail.jpg");

		// Filed under "Target" as PostPhotos files photos; "images" marks it as a clip.
		if(!File.Exists(Application.persistentDataPath + "/Zennerix-Photos.json"))
		{
			File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", "{}");
		}
		Dictionary<string, object> targetInfos = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Application.persistentDataPath + "/Zennerix-Photos.json"));
		if(!targetInfos.ContainsKey("screenshots"))
		{
			targetInfos.Add("screenshots", new Dictionary<string, object>());
		}
		Dictionary<string, object> targetList = (Dictionary<string, object>)targetInfos["screenshots"];
		if(!targetList.ContainsKey("Target"))
		{
			targetList.Add("Target", new List<object>());
		}
		Dictionary<string, object> clipInfos = new Dictionary<string, object>();
		clipInfos["images"] = folder + "{0}.jpg";
		clipInfos["file"] = file;
		clipInfos["thumbnail"] = folder + "thumbnail.jpg";
		clipInfos["num"] = currentScreenShotId;
		((List<object>)targetList["Target"]).Add(clipInfos);
		File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", Json.Serialize(targetInfos));

		// Shown as PhotoDetailScript shows a clip of the library.
		TargetVisibleScript.ViewingScreenShot();
		Image photoComponent = photo.GetComponent<Image>();
		if(photoComponent.sprite != null)
			Destroy(photoComponent.sprite);
		photoComponent.sprite = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		photo.GetComponent<VideoPlaybackScript>().LoadTextures(folder + "{0}.jpg");
		PelbenixHooksUnity.screenshotPath = file;
		SceneLoader.loadScene(screen2);
	}
}
