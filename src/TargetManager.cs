/*
 * Sets up image recognition at start as one coroutine. It reads target.json from StreamingAssets,
 * copies target.xml and target.dat into persistentDataPath when either is missing, loads them as a
 * tracker dataset, and deactivates every active dataset. For each target in the JSON it picks the
 * current image, builds a texture, puts the painting prefab under the image target of the same
 * name, adds and fills the event handler, and starts extended tracking. Any failed read ends the
 * coroutine with nothing activated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TargetManager : MonoBehaviour
{
    public GameObject imageTargetPrefab;
    public GameObject paintingPrefab;

    public float targetWidth;
    public float targetHeight;

    private DataSet mBuiltDataSet;
    public string url = "https://google.fr";

    public void InternetProblem()
    {
    }

    IEnumerator Start()
    {
        string fileToGet = Application.streamingAssetsPath + "/target.json";
        // WWW is used because StreamingAssets on Android sits inside the package and cannot be
        // read with File.
        WWW www = new WWW(fileToGet);
        yield return www;
        if (www.error != null && www.error.Length > 0)
        {
            yield break;
        }
        string json = www.text;

        var targetInfos = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        TrackerManager tm = TrackerManager.Instance;
        ImageTracker tracker = tm.GetTracker<ImageTracker>();
        DataSet ds = tracker.CreateDataSet();

        // Both files are needed; if either is missing, both are copied again from StreamingAssets,
        // and existing copies are kept otherwise.
        if (!File.Exists(Application.persistentDataPath + "/target.xml") || !File.Exists(Application.persistentDataPath + "/target.dat"))
        {
            fileToGet = Application.streamingAssetsPath + "/target.xml";
            www = new WWW(fileToGet);
            yield return www;
            if (www.error != null && www.error.Length > 0)
            {
                yield break;
            }
            File.WriteAllBytes(Application.persistentDataPath + "/target.xml", www.bytes);

            fileToGet = Application.streamingAssetsPath + "/target.dat";
            www = new WWW(fileToGet);
            yield return www;
            if (www.error != null && www.error.Length > 0)
            {
                yield break;
            }
            File.WriteAllBytes(Application.persistentDataPath + "/target.dat", www.bytes);
        }

        // Absolute storage type because the path is a full persistentDataPath path; a failed load
        // calls InternetProblem and stops.
        if (!ds.Load(Application.persistentDataPath + "/target.xml", QCARUnity.StorageType.STORAGE_ABSOLUTE))
        {
            InternetProblem();
            yield break;
        }


        yield return null;

        // Copied into a list first so deactivating does not alter the sequence being walked.
        var activeDatasets = new List<DataSet>();
        foreach (DataSet dataset in tracker.GetActiveDataSets())
        {
            activeDatasets.Add(dataset);
        }

        for (int i = 0; i < activeDatasets.Count; i++)
        {
            tracker.DeactivateDataSet(activeDatasets[i]);
        }

        var targets = (List<object>)targetInfos["targets"];



        for (int i = 0; i < targets.Count; i++)
        {
            var targetData = (Dictionary<string, object>)targets[i];
            string vuforiaTargetName = (string)targetData["vuforiaTargetName"];
            int vuforiaTargetId = Convert.ToInt32(targetData["id"]);

            var images = (List<object>)targetData["images"];
            Dictionary<string, object> currentImage = null;
            // Takes the first image, then any later one whose beginDate is greater than the
            // current pick and already past in UTC seconds; with dates 100, 300, 200 and now at
            // 250 it ends on 200, and the first image is kept even if its date is still ahead.
            for (int j = 0; j < images.Count; j++)
            {
                var imageData = (Dictionary<string, object>)images[j];
                if (currentImage == null)
                {
                    currentImage = imageData;
                    continue;
                }
                if (Convert.ToInt32(imageData["beginDate"]) > Convert.ToInt32(currentImage["beginDate"]))
                {
                    if (Convert.ToInt32(imageData["beginDate"]) < (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds)
                    {
                        currentImage = imageData;
                    }
                }
            }
            // Every target loads the same image.png from StreamingAssets; the chosen JSON image
            // supplies its size and details.
            string fileName = "/image.png";
            string imagePath = Application.streamingAssetsPath + fileName;
            WWW imageRequest = new WWW(imagePath);
            yield return imageRequest;
            if (imageRequest.error != null && imageRequest.error.Length > 0)
            {
                yield break;
            }
            var imageBytes = imageRequest.bytes;

            // Static fields: each target overwrites them, so after the loop they hold the last
            // target's values.
            ZoomScript.sizes = (List<object>)currentImage["sizes"];
            ZoomScript.targetHeight = targetHeight;
            ZoomScript.targetWidth = targetWidth;

            GameObject painting = (GameObject)Instantiate(paintingPrefab);
            UVMaker uvMaker = painting.GetComponent<UVMaker>();
            // The JSON size only sets the initial texture; LoadImage resizes it to the decoded
            // image.
            Texture2D tex = new Texture2D(Convert.ToInt32(currentImage["width"]), Convert.ToInt32(currentImage["height"]), TextureFormat.RGBA32, false);
            tex.LoadImage(imageBytes);

            uvMaker.targetTexture = tex;

            StateManager stateManager = TrackerManager.Instance.GetStateManager();
            foreach (TrackableBehaviour tb in stateManager.GetTrackableBehaviours())
            {
                if (tb is ImageTargetBehaviour)
                {
                    ImageTargetBehaviour itb = tb as ImageTargetBehaviour;
                    if (itb.Trackable.Name == vuforiaTargetName)
                    {
                        painting.transform.parent = itb.gameObject.transform;
                        // The handler's fields come from the chosen image entry, except targetId,
                        // which is the target's own id.
                        itb.gameObject.AddComponent<ZennerixTrackableEventHandler>();
                        itb.gameObject.AddComponent<TurnOffBehaviour>();
                        ZennerixTrackableEventHandler zennerixTrackableEventHandler = itb.gameObject.GetComponent<ZennerixTrackableEventHandler>();
                        zennerixTrackableEventHandler.author = (string)currentImage["zennerixAuthor"];
                        zennerixTrackableEventHandler.image = tex;
                        zennerixTrackableEventHandler.link = (string)currentImage["zennerixUrl"];
                        zennerixTrackableEventHandler.displayProductType = (string)currentImage["zennerixPlace"];
                        zennerixTrackableEventHandler.targetName = "" + Convert.ToInt32(currentImage["id"]);
                        zennerixTrackableEventHandler.targetId = vuforiaTargetId;
                        zennerixTrackableEventHandler.title = (string)currentImage["zennerixTitle"];
                        zennerixTrackableEventHandler.imageHeight = Convert.ToInt32(currentImage["height"]);
                        zennerixTrackableEventHandler.imageWidth = Convert.ToInt32(currentImage["width"]);
                        zennerixTrackableEventHandler.id = Convert.ToInt32(currentImage["id"]);
                        itb.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

                        ExtendedTrackable mTrackable = (ExtendedTrackable)itb.Trackable;
                        mTrackable.StartExtendedTracking();
                        
                    }
                }
            }
        }

        // The dataset is activated only after every target has been set up.
        tracker.PersistExtendedTracking(true);
        tracker.ActivateDataSet(ds);
        tracker.Stop();
    }

    public void ErasePrefs()
    {
        // Clears every PlayerPrefs key, including the photo counter, the rate counters and the
        // pending-stats flag used by the other scripts.
        PlayerPrefs.DeleteAll();
    }
}
