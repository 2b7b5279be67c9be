using System.IO;
using System.Net.Security;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class VideoPlaybackScript : MonoBehaviour
{
    public GameObject playButton; //Play Button to activate the video
    private bool playing = false; //True if the video is playing

    
    int idPlaying = 0;
    
    Image photoComponent;
    byte[][] jpegFiles;
    private Texture2D tex;
    private int nbTextures = 50;
    
    private void Start () {
        jpegFiles = new byte[nbTextures][];
        tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        photoComponent = gameObject.GetComponent<Image>();
    }
    
    
    private float timeBeforeChangingFrame = 0.04f;
    public void LoadTextures(string path)
    {
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        // Frames are numbered from 1, so slot 0 of jpegFiles stays empty and playback in
        // VideoStart begins at 1.
        for (int i = 1; i < nbTextures; i++)
        {
            // path is a format string, e.g. "/clip/f{0}.jpg" gives "/clip/f7.jpg" for frame 7; it
            // is appended to persistentDataPath, so it needs a leading separator.
            string file = string.Format(path, i);
            var bytes = File.ReadAllBytes(Application.persistentDataPath+file);
            jpegFiles[i] = bytes;
        }

        photoComponent.enabled = true;
        playButton.SetActive(true);
        
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();

    }
    
    public void VideoStart()
    {
        idPlaying=1;
        playing = true;
        playButton.SetActive(false);
    }

       
    public void VideoEnd()
    {
        playButton.SetActive(true);
        playing = false;
    }

    void Update ()
    {
        if (!playing)
            return;
        timeBeforeChangingFrame -= Time.deltaTime;
        if (timeBeforeChangingFrame > 0)
            return;

        // 0.04 s per frame gives about 25 frames per second; any overshoot is dropped, not carried
        // over.
        timeBeforeChangingFrame = 0.04f;
        
        tex.LoadImage(jpegFiles[idPlaying]);
        if (idPlaying >= nbTextures - 1)
        {
            VideoEnd();
            return;
        }
        idPlaying++;

        // if a sprite was previously created, destroy it to avoid a memory leak
        if (photoComponent.sprite != null)
        {
            Destroy(photoComponent.sprite);
        }
        
        // create a sprite out of the jpg received every frame (could do this every X seconds if we want to limit the amount of jpegs per second)
        photoComponent.sprite = Sprite.Create(tex, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f));    
    }
}
