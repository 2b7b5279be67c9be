/*
 * Counts scans per target and views per picture in stats.json under persistentDataPath, and
 * uploads the whole file as a JSON POST. AddView updates the counts and asks for an immediate
 * upload. Update counts down while data is pending, and when it reaches zero it resets to five
 * minutes and starts Save, so a failed upload is retried five minutes later. The dataToSave flag
 * is mirrored in PlayerPrefs so counts left pending are sent after the next start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class StatsManagerScript : MonoBehaviour
{
    bool dataToSave;
    /// <summary>
    /// Seconds until the next upload attempt; counted down only while data is pending.
    /// </summary>
    float timeBeforeUpload = 5 * 60f;
    public static StatsManagerScript singleton;
    public string url = "https://google.fr";

    // Use this for initialization
    void Start()
    {
        singleton = this;
        dataToSave = PlayerPrefs.GetInt("dataToSave", 0) == 1;
        // Counts left pending by an earlier run are uploaded on the first frame.
        if (dataToSave)
        {
            timeBeforeUpload = 0f;
        }
        Application.runInBackground = false;
    }

    public void AddView(int idTarget, int idPicture)
    {
        if (!File.Exists(Application.persistentDataPath + "/stats.json"))
        {
            File.WriteAllText(Application.persistentDataPath + "/stats.json", "{}");
        }

        string statsData = File.ReadAllText(Application.persistentDataPath + "/stats.json");
        var stats = MiniJSON.Json.Deserialize(statsData) as Dictionary<string, object>;

        if (!stats.ContainsKey("targets"))
        {
            stats.Add("targets", new List<object>());
        }

        var targets = (List<object>)stats["targets"];

        int targetIndex = -1;

        // Keeps the last matching index, so a duplicated id would update the later entry.
        for (int i = 0; i < targets.Count; i++)
        {
            var targetData = (Dictionary<string, object>)targets[i];
            // Convert.ToInt32 accepts both the long values MiniJSON yields for numbers and the int
            // this method stores.
            int storedId = Convert.ToInt32(targetData["id"]);
            if (storedId == idTarget)
            {
                targetIndex = i;
            }
        }

        Dictionary<string, object> target;
        // For an unknown target id, an empty object is appended and filled by the key checks
        // below.
        if (targetIndex == -1)
        {
            target = new Dictionary<string, object>();
            targets.Add(target);
        }
        else
        {
            target = (Dictionary<string, object>)targets[targetIndex];
        }

        if (!target.ContainsKey("id"))
        {
            target.Add("id", idTarget);
        }

        // Example: an entry read back with scan_count 4 is stored as 5; a new entry starts at 1.
        if (!target.ContainsKey("scan_count"))
        {
            target.Add("scan_count", 1);
        }
        else
        {
            target["scan_count"] = 1 + Convert.ToInt32(target["scan_count"]);
        }

        // Picture count
        if (!target.ContainsKey("images"))
        {
            target.Add("images", new List<object>());
        }

        var images = (List<object>)target["images"];

        int imageIndex = -1;
        for (int i = 0; i < images.Count; i++)
        {
            var imageData = (Dictionary<string, object>)images[i];
            int storedId = Convert.ToInt32(imageData["id"]);
            if ( storedId == idPicture)
            {
                imageIndex = i;
            }
        }

        Dictionary<string, object> image;
        if (imageIndex == -1)
        {
            image = new Dictionary<string, object>();
            images.Add(image);
        }
        else
        {
            image = (Dictionary<string, object>)images[imageIndex];
        }

        if (!image.ContainsKey("id"))
        {
            image.Add("id", idPicture);
        }

        if (!image.ContainsKey("view_count"))
        {
            image.Add("view_count", 1);
        }
        else
        {
            image["view_count"] = 1 + Convert.ToInt32(image["view_count"]);
        }

        // The whole file is rewritten on each view.
        statsData = MiniJSON.Json.Serialize(stats);
        File.WriteAllText(Application.persistentDataPath + "/stats.json", statsData);

        dataToSave = true;
        // Zero lets the next Update start the upload at once instead of waiting out the countdown.
        timeBeforeUpload = 0f;
        PlayerPrefs.SetInt("dataToSave", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (dataToSave)
        {
            if (timeBeforeUpload > 0f)
            {
                timeBeforeUpload -= Time.deltaTime;
            }
            else
            {
                // Reset before Save starts, so the same countdown spaces out retries after a
                // failure.
                timeBeforeUpload = 5 * 60f;
                StartCoroutine("Save");
            }
        }
    }

    IEnumerator Save()
    {
        // Posted as GiftScript posts a subscription; an error keeps the counts pending for the
        // next try.
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        byte[] bytesJson = File.ReadAllBytes(Application.persistentDataPath + "/stats.json");
        WWW www = new WWW(url, bytesJson, headers);
        yield return www;
        // On failure dataToSave stays true, so Update tries again when the countdown set before
        // Save runs out.
        if (www.error != null && www.error.Length > 0)
        {
            print(www.error);
            yield break;
        }
        dataToSave = false;
        PlayerPrefs.SetInt("dataToSave", 0);
    }
}
