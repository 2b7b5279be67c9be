/*
 * Turns presses on the record button into a photo or a video. A touch held past touchLongTime
 * starts VideoRecorderScript recording, while a touch that ends or vanishes first triggers a
 * PostPhotos capture, as does a left mouse release. TouchBegin and TouchEnd arm and disarm Update
 * through update and nextUpdate, so touches elsewhere do nothing.
 */
using UnityEngine;

public class RecordButtonScript : MonoBehaviour
{
    public GameObject Photo;
    public GameObject Video;

    public GameObject Screen0;

    /// <summary>
    /// update enables processing in this frame and nextUpdate is what it becomes next frame, so
    /// after TouchEnd one more frame still runs and sees the touch end.
    /// </summary>
    bool update;
    bool nextUpdate;

    bool longPressDetected = false;
    bool newTouch = false;
    float touchTime;
    /// <summary>
    /// Seconds a touch must last before recording starts; the default negative value is passed on
    /// the first Moved or Stationary frame.
    /// </summary>
    public float touchLongTime = -2f;

    void Start()
    {
    }

    public void TouchBegin()
    {
        update = true;
        nextUpdate = true;
    }

    public void TouchEnd()
    {
        nextUpdate = false;
    }


    void Update()
    {
        if (!update)
        {
            update = nextUpdate;
            return;
        }
        update = nextUpdate;

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                newTouch = true;
                touchTime = Time.time;
                longPressDetected = false;
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                // After recording starts, update and nextUpdate are cleared so this touch neither
                // starts another recording nor takes a photo when released.
                if (newTouch && (Time.time - touchTime) > touchLongTime)
                {
                    newTouch = false;
                    longPressDetected = true;
                    update = false;
                    nextUpdate = false;
                    Video.GetComponent<VideoRecorderScript>().StartRecord();
                    longPressDetected = false;
                }
                else if(!newTouch  && !longPressDetected)
                {
                    newTouch = true;
                    touchTime = Time.time;
                }
            }
            else
            {
                // Ended or Canceled phase: the press counts as a tap and takes a photo.
                if (longPressDetected)
                {
                    Debug.Log("LongPressDetected");
                }
                else
                {
                    Debug.Log("ShortPressDetected");
                }
                Photo.GetComponent<PostPhotos>().TakeScreenshotAndPost();
                newTouch = false;
                longPressDetected = false;
                update = false;
            }
        }
        else if(newTouch)
        {
            if (longPressDetected)
            {
                Debug.Log("LongPressDetected");
            }
            else
            {
                Debug.Log("ShortPressDetected");
            }
            Photo.GetComponent<PostPhotos>().TakeScreenshotAndPost();
            newTouch = false;
            longPressDetected = false;
            update = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Photo.GetComponent<PostPhotos>().TakeScreenshotAndPost();
        }
    }

    public void Share()
    {
        if(longPressDetected)
        {
            return;
        }
        PelbenixHooksUnity.ShareLinkAndPhoto(InfosTargetScript.instance.title, PelbenixHooksUnity.url, PelbenixHooksUnity.screenshotPath);
    }

}
