/*
 * Captures the rendered screen as a photo, shows it on this object's Image, switches to the review
 * screen, then saves it. It writes a full JPG, a centred square thumbnail, a new entry in the JSON
 * photo index, and a copy in Android external storage that is handed to the media scanner. Screen
 * autorotation stays locked to the capture orientation until Quitting re-enables all four
 * directions. The tex field keeps the latest capture alive because the displayed sprite is built
 * on it.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class PostPhotos : MonoBehaviour
{

    public GameObject infosGameObject;

    public GameObject screen2;
    /// <summary>
    /// Backs the sprite on this object's Image; it is kept between captures so the previous one can
    /// be destroyed before the next is made.
    /// </summary>
    private Texture2D tex;


    // Startup the Coroutine (this is necessary since only Coroutines can handle Waits)
    public void TakeScreenshotAndPost()
    {
        // The coroutine is started by name, so this string must match the method name exactly.
        StartCoroutine("TakeScreenshot");
    }

    void Start()
    {
    }

    public void Quitting()
    {
        // Undoes the orientation lock set after a capture.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
    }

    // Coroutine to take a screenshot
    IEnumerator TakeScreenshot()
    {
        // Remove target right at the beginning for image cropping
        if (TargetVisibleScript.found)
        {
            TargetVisibleScript.found.SetActive(false);
        }

        GameObject photoHolder = this.gameObject;
        TargetVisibleScript.TakingScreenShot();
        // Lets one frame render with the target hidden and the capture hooks applied before the
        // frame that is read.
        yield return null;


        // Wait till the last possible moment before screen rendering to hide the UI
        yield return new WaitForEndOfFrame();


        var width = Screen.width;
        var height = Screen.height;
        // The previous capture is destroyed before a new one is made, so textures do not pile up
        // across shots.
        if (tex != null)
        {
            Destroy(tex);
        }
        // Sized to the full screen so ReadPixels from (0,0) fills it exactly; RGB24 drops alpha.
        tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read the current screen buffer
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Locks rotation to whichever of the four orientations the device reports, so the review
        // screen keeps the capture orientation; FaceUp, FaceDown or Unknown leave the settings as
        // they were.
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

        if (photoHolder)
        {
            var photoComponent = photoHolder.GetComponent<UnityEngine.UI.Image>();
            // Only the old sprite object is destroyed here; its texture is handled through the tex
            // field.
            if (photoComponent.sprite != null)
            {
                Destroy(photoComponent.sprite);
            }
            photoComponent.sprite = Sprite.Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            photoComponent.enabled = true;
        }

        TargetVisibleScript.ViewingScreenShot();
        SceneLoader.loadScene(screen2);
        // One frame lets the review screen appear before the blocking encode and file writes
        // below.
        yield return null;
        // Save the screenshot to Gallery/Photos
        int currentScreenShotId = PlayerPrefs.GetInt("screenId");
        currentScreenShotId++;
        PlayerPrefs.SetInt("screenId", currentScreenShotId);

        byte[] screenshot = tex.EncodeToJPG();

        if (!Directory.Exists(Application.persistentDataPath + "/Screenshots/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Screenshots/");
        }

        // The relative path is also published for RecordButtonScript.Share.
        PelbenixHooksUnity.screenshotPath = "/Screenshots/Zennerix-" + currentScreenShotId + ".jpg";
        File.WriteAllBytes(Application.persistentDataPath + "/Screenshots/Zennerix-" + currentScreenShotId + ".jpg", screenshot);

        SaveThumbnail(tex, "/Screenshots/Zennerix-" + currentScreenShotId + "-thumbnail.jpg");


        // Every entry goes into this one list, which PhotoLibraryThumbnailScript reads back.
        string targetName = "Target";

        if (!File.Exists(Application.persistentDataPath + "/Zennerix-Photos.json"))
        {
            File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", "{}");
        }

        string targetInfosString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Photos.json");
        var targetInfos = MiniJSON.Json.Deserialize(targetInfosString) as System.Collections.Generic.Dictionary<string, object>;

        if (!targetInfos.ContainsKey("screenshots"))
        {
            targetInfos.Add("screenshots", new System.Collections.Generic.Dictionary<string, object>());
        }

        var targetList = (System.Collections.Generic.Dictionary<string, object>)targetInfos["screenshots"];
        if (!targetList.ContainsKey(targetName))
        {
            targetList.Add(targetName, new System.Collections.Generic.List<object>());
        }

        var targetScreenshots = (System.Collections.Generic.List<object>)targetList[targetName];

        // Paths are stored relative to persistentDataPath, so readers prepend it as
        // PhotoLibraryThumbnailScript does.
        var screenshotInfos = new System.Collections.Generic.Dictionary<string, object>();
        screenshotInfos["file"] = "/Screenshots/Zennerix-" + currentScreenShotId + ".jpg";
        screenshotInfos["thumbnail"] = "/Screenshots/Zennerix-" + currentScreenShotId + "-thumbnail.jpg";
        screenshotInfos["num"] = currentScreenShotId;
        targetScreenshots.Add(screenshotInfos);

        targetInfosString = MiniJSON.Json.Serialize(targetInfos);
        File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", targetInfosString);

        // Android calls: a second copy goes to the root of external storage, and
        // MediaScannerConnection.scanFile registers it so gallery apps can list it.
        var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var environment = new AndroidJavaClass("android.os.Environment");
        var objFile = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
        string path = objFile.Call<string>("getAbsolutePath");
       
        File.WriteAllBytes(path + "/Zennerix-" + currentScreenShotId + ".jpg", screenshot);
        string[] filesToScan = new string[1];
        filesToScan[0] = path + "/Zennerix-" + currentScreenShotId + ".jpg";
       
        var classMediaScannerConnection = new AndroidJavaClass("android.media.MediaScannerConnection");
        classMediaScannerConnection.CallStatic("scanFile", objActivity, filesToScan, null, null);
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();


    }

    /// <summary>
    /// The library shows each photo or clip by the centred square of its capture, scaled to a third
    /// of the screen width; file is relative to persistentDataPath.
    /// </summary>
    public static void SaveThumbnail(Texture2D tex, string file)
    {
        int thumbnailSize = (int)(Screen.width / 3f);
        // Example: a 1080x1920 capture gives side 1080, read from (0, 420), then scaled to 360 on
        // a 1080-wide screen.
        int side = Mathf.Min(tex.width, tex.height);
        Texture2D thumbnail = new Texture2D(side, side, TextureFormat.RGB24, false);
        thumbnail.SetPixels(tex.GetPixels((tex.width - side) / 2, (tex.height - side) / 2, side, side));
        TextureScale.Bilinear(thumbnail, thumbnailSize, thumbnailSize);
        File.WriteAllBytes(Application.persistentDataPath + file, thumbnail.EncodeToJPG());
        // Only the scratch texture is destroyed; the caller keeps ownership of tex.
        Destroy(thumbnail);
    }
}
