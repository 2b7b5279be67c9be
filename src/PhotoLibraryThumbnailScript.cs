/*
 * Shows the newest saved photo or clip as a small square sprite on a UI image. It reads the shared
 * JSON photo index under persistentDataPath, creating an empty one if it is absent, and returns
 * early when there is no "screenshots" key. It then takes the last entry of the last list it
 * walks, loads that entry's thumbnail file, and copies its lower-left square into a new texture.
 * That texture is rescaled and wrapped in a sprite, which replaces the previous one.
 */
using UnityEngine;
using System.IO;

public class PhotoLibraryThumbnailScript : MonoBehaviour
{

    // Image on which the thumbnail will get displayed
    public UnityEngine.UI.Image thumbnail;

    void Start()
    {
        CreatePhotoLibraryThumbnail();
    }

    public void CreatePhotoLibraryThumbnail()
    {
        // A third of the screen width, the same square size SaveThumbnail in PostPhotos writes, so
        // GetPixels below covers the whole saved thumbnail.
        int size = (int)(Screen.width / 3f);

        if (!File.Exists(Application.persistentDataPath + "/Zennerix-Photos.json"))
        {
            File.WriteAllText(Application.persistentDataPath + "/Zennerix-Photos.json", "{}");
        }

        string targetInfosString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Photos.json");
        var targetInfos = MiniJSON.Json.Deserialize(targetInfosString) as System.Collections.Generic.Dictionary<string, object>;

        if (!targetInfos.ContainsKey("screenshots"))
        {
            return;
        }

        System.Collections.Generic.Dictionary<string, object> target = null;
        var targetList = (System.Collections.Generic.Dictionary<string, object>)targetInfos["screenshots"];
        // Each pass overwrites target, so after the loop it holds the last entry of the last list
        // enumerated; PostPhotos files every entry under one list key.
        foreach (var pair in targetList)
        {
            System.Collections.Generic.List<object> screenshots = (System.Collections.Generic.List<object>)pair.Value;
            target = (System.Collections.Generic.Dictionary<string, object>)screenshots[screenshots.Count - 1];
        }

        // PostPhotos and VideoRecorderScript store each entry's square thumbnail under "thumbnail".
        byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + target["thumbnail"]);
        Texture2D photo = new Texture2D(size, size, TextureFormat.ARGB32, false);
        photo.LoadImage(bytes);


        Texture2D tex = new Texture2D(size, size, TextureFormat.ARGB32, false);
        tex.SetPixels(photo.GetPixels(0, 0, size, size));
        tex.Apply();

        // Example: on a 1080-pixel-wide screen the stored square is 360 and the shown sprite is
        // (int)(0.1333...*1080) = 143 pixels.
        int picSize = (int)(0.13333333333f * Screen.width);
        TextureScale.Bilinear(tex, picSize, picSize);
        if (thumbnail.sprite != null)
        {
            // The old sprite and its texture are destroyed so repeated refreshes do not pile them up.
            Destroy (thumbnail.sprite.texture);
            Destroy (thumbnail.sprite);
        }
        thumbnail.sprite = Sprite.Create(tex, new Rect(0f, 0f, picSize, picSize), new Vector2(0.5f, 0.5f)); 
        Destroy(photo);
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
    }
}
