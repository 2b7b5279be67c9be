/*
 * Sizes a thumbnail to a third of the shorter screen side. When tapped, it loads that thumbnail's
 * stored screenshot into the shared "Photo" image, records for the hooks which file to use, and
 * switches to screen2. The static texture is shared by all thumbnails, so each tap can destroy the
 * texture from the previous tap.
 */
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine;
using UnityEngine.UI;

public class PhotoDetailScript : MonoBehaviour {

    public GameObject video;
    public GameObject screen2;
    public string targetName;
    public string screenshotPath;
    public string videoPath;
    // The texture of the photo that the last tap opened, on whichever thumbnail it was.
    static Texture2D shownTexture;

    // Use this for initialization
    void Start () {
        RectTransform sizedTo = this.gameObject.GetComponent<RectTransform>();
        int sizedLength = Mathf.Min(Screen.width, Screen.height);
        // For example, a 1080x1920 screen gives 1080/3 = 360, so the thumbnail is 360x360;
        // CeilToInt rounds any fraction up.
        int thisLength = Mathf.CeilToInt(sizedLength/3f);
        sizedTo.sizeDelta = new Vector2(thisLength, thisLength);        
    }

    public void PhotoClicked(){
        StartCoroutine ("_PhotoClicked");
    }

    IEnumerator _PhotoClicked(){
        int width = Screen.width;
        int height = Screen.height;

        GameObject photoHolder = GameObject.Find("Photo");
        Image photoComponent = photoHolder.GetComponent<Image>();

        string filename;
        // With a video, screenshotPath is a format pattern: frame 1 is shown here, the whole
        // pattern goes to VideoPlaybackScript, and the hooks get videoPath instead.
        if (video == null)
        {
            filename = screenshotPath;
            PelbenixHooksUnity.screenshotPath = screenshotPath;
        }
        else
        {
            filename = string.Format(screenshotPath, 1);
            photoHolder.GetComponent<VideoPlaybackScript>().LoadTextures(screenshotPath);
            PelbenixHooksUnity.screenshotPath = videoPath;
        }

        // The file path is the persistent data folder joined directly to the stored name, with no
        // separator added.
        byte[] bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + filename);
        Texture2D tex = new Texture2D( width, height, TextureFormat.RGBA32, false );
        // LoadImage replaces the texture's contents and size with the decoded image, so the screen
        // size passed above is only a starting size.
        tex.LoadImage(bytes);

        photoComponent.enabled =true;

        // Frees the sprite and the texture from the previous tap before they are replaced.
        if (photoComponent.sprite != null)
        {
            Destroy(photoComponent.sprite);
        }
        if (shownTexture != null)
        {
            Destroy(shownTexture);
        }
        shownTexture = tex;

        photoComponent.sprite = Sprite.Create(tex, new Rect( 0, 0, width, height), new Vector2(0.5f,0.5f));

        SceneLoader.loadScene(screen2);
        yield return null;
    }
}
