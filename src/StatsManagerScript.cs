using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Counts scans per target and views per picture in stats.json.
/// </summary>
public class StatsManagerScript : MonoBehaviour
{
    bool dataToSave;
    float timeBeforeUpload = 5 * 60f;
    public static StatsManagerScript singleton;
    public string url = "https://google.fr";

    // Use this for initialization
    void Start()
    {
        singleton = this;
        // Pending counts from an earlier session trigger a save on the first frame.
        dataToSave = PlayerPrefs.GetInt("dataToSave", 0) == 1;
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
        var _statsData = MiniJSON.Json.Deserialize(statsData) as Dictionary<string, object>;

        if (!_statsData.ContainsKey("targets"))
        {
            _statsData.Add("targets", new List<object>());
        }

        var targets = (List<object>)_statsData["targets"];

        int id = -1;

        // The last match wins if ids repeat.
        for (int i = 0; i < targets.Count; i++)
        {
            var targetData = (Dictionary<string, object>)targets[i];
            // MiniJSON reads numbers as long, so ids are converted rather than cast.
            int _id = Convert.ToInt32(targetData["id"]);
            if (_id == idTarget)
            {
                id = i;
            }
        }

        Dictionary<string, object> data;
        if (id == -1)
        {
            data = new Dictionary<string, object>();
            targets.Add(data);
        }
        else
        {
            data = (Dictionary<string, object>)targets[id];
        }

        if (!data.ContainsKey("id"))
        {
            data.Add("id", idTarget);
        }

        if (!data.ContainsKey("scan_count"))
        {
            data.Add("scan_count", 1);
        }
        else
        {
            data["scan_count"] = 1 + Convert.ToInt32(data["scan_count"]);
        }

        // Picture count
        if (!data.ContainsKey("images"))
        {
            data.Add("images", new List<object>());
        }

        var images = (List<object>)data["images"];

        int id2 = -1;
        for (int i = 0; i < images.Count; i++)
        {
            var imageData = (Dictionary<string, object>)images[i];
            int _id2 = Convert.ToInt32(imageData["id"]);
            if ( _id2 == idPicture)
            {
                id2 = i;
            }
        }

        Dictionary<string, object> data2;
        if (id2 == -1)
        {
            data2 = new Dictionary<string, object>();
            images.Add(data2);
        }
        else
        {
            data2 = (Dictionary<string, object>)images[id2];
        }

        if (!data2.ContainsKey("id"))
        {
            data2.Add("id", idPicture);
        }

        if (!data2.ContainsKey("view_count"))
        {
            data2.Add("view_count", 1);
        }
        else
        {
            data2["view_count"] = 1 + Convert.ToInt32(data2["view_count"]);
        }

        statsData = MiniJSON.Json.Serialize(_statsData);
        File.WriteAllText(Application.persistentDataPath + "/stats.json", statsData);

        dataToSave = true;
        // Each new view moves the next save to the next frame.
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
                // After each save, further ones wait five minutes while dataToSave stays set.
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
        if (www.error != null && www.error.Length > 0)
        {
            print(www.error);
            yield break;
        }
        dataToSave = false;
        PlayerPrefs.SetInt("dataToSave", 0);
    }
}
