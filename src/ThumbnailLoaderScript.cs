using UnityEngine;
using System.IO;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine.UI;

public class ThumbnailLoaderScript : MonoBehaviour {

  public GameObject thumbnailPrefab;
  public Transform transformParent;
  private float startingHeight;
  // Use this for initialization
  void Start () {
    RectTransform r = transformParent.gameObject.GetComponent<RectTransform>();
    startingHeight = r.rect.height;
  }

  public void LoadThumbnails(){
    // Starts at 1, so the first child survives and only earlier thumbnails are removed.
    // Each thumbnail's sprite and texture were made below, so they go with it.
    for(int i = 1; i < transformParent.childCount; i ++){
      Sprite oldThumbnail = transformParent.GetChild(i).GetComponent<Image>().sprite;
      Destroy(oldThumbnail.texture);
      Destroy(oldThumbnail);
      Destroy(transformParent.GetChild(i).gameObject);
    }
    // The scroll area starts again from its size at Start; the rows below enlarge it if needed.
    transformParent.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    if(!File.Exists(Application.persistentDataPath + "/Zennerix-Photos.json")){
      File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", "{}");
    }
    string screenShotsString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Photos.json");
    Dictionary<string, object> screenShots = (Dictionary<string, object>) Json.Deserialize(screenShotsString);
    // A newly created "{}" file has no "screenshots" key, so the grid stays empty after clearing.
    if(!screenShots.ContainsKey("screenshots")){return;}
    // Three square thumbnails fit per row. On a 1080-wide screen each is 360, and the row step is
    // 360.
    int textureWidth = (int) (Screen.width/3f);
    int textureHeight = (int) (Screen.width/3f);
    float newLinePadding = (Screen.width)/3f;
    float xPos = 0;
    float yPos = 0;

    GameObject screen2Object = GameObject.Find("Screen2");

    Dictionary<string, object> shots = (Dictionary<string, object>) screenShots["screenshots"];
    foreach(KeyValuePair<string, object> shotGroups in shots){
      string shotTitle = shotGroups.Key;
      List<object> shotsInGroup = (List<object>) shotGroups.Value;
      foreach(Dictionary<string, object> shot in shotsInGroup){
        // create new line thing
        if(Screen.width - xPos < 0.01f){
          xPos = 0;
          yPos -= newLinePadding;
        }
        GameObject newGo = (GameObject) Instantiate(thumbnailPrefab);
        Image img = newGo.GetComponent<Image>();

        // fill out image with dat local stuff
        byte[] FileData = File.ReadAllBytes(Application.persistentDataPath +
          (string) shot["thumbnail"]);
        // texture thumbnail
        Texture2D thumbnail = new Texture2D(textureHeight, textureWidth,
          TextureFormat.RGBA32, false);
        thumbnail.LoadImage(FileData);
        string pathToScreenshot = (string) shot["file"];
        if(img.sprite != null){
          Destroy(img.sprite);
        }
        img.sprite = Sprite.Create(thumbnail,
          new Rect(0,0,textureHeight,textureWidth),
          new Vector2(0.5f, 0.5f));

        // add the file path to the screenshot so we know what to load later
        PhotoDetailScript photoDetails = newGo.GetComponent<PhotoDetailScript>();
        photoDetails.targetName = shotTitle;
        photoDetails.screen2 = screen2Object;
        // An entry with "images" is a video: "file" becomes videoPath and "images" becomes the
        // still shown. Otherwise the video object is removed.
        if(shot.ContainsKey("images")){
          photoDetails.videoPath = pathToScreenshot;
          pathToScreenshot = (string) shot["images"];
        } else {
          Destroy(photoDetails.video);
        }
        photoDetails.screenshotPath = pathToScreenshot;
        // set parent and positions
        newGo.transform.parent = transformParent;
        RectTransform t = newGo.GetComponent<RectTransform>();
        t.anchoredPosition = new Vector2(xPos, yPos);
        xPos += newLinePadding;
      }
    }

    //expand hte size delta of this thing thats scrolling'
    RectTransform rectScroll = transformParent.gameObject.GetComponent<RectTransform>();
    // Grows the scroll area only when the rows overflow it. With height 1600 and yPos -1800, the
    // rows reach 2160, so sizeDelta.y becomes 560.
    if(startingHeight + yPos - newLinePadding > 0){return;}
    rectScroll.sizeDelta = new Vector2(0f, -(yPos - newLinePadding) - startingHeight);
  }
}
