/*
 * Decides at start whether to show a rate-the-app popup, by launch count, by days since the first
 * run, or both, using PlayerPrefs. Once either rule shows it, both stored values become -1, which
 * turns off both checks for good. The button handlers send an event and close the popup, and
 * AskForRate also opens the store page.
 */
using System;
using UnityEngine;

public class RateAppScript : MonoBehaviour
{
    public bool launchCountEnabled;
    public int launchCount;

    public bool dayCountEnabled;
    public int dayCount;

    public GameObject popup;

    void Start()
    {
        popup.SetActive(false);

        if (launchCountEnabled)
        {
            var launches = PlayerPrefs.GetInt("launchCount", 0);
            // -1 marks the popup as already shown; with launchCount 5 it appears on the fifth
            // start, after the counter has stored 1 to 4.
            if (launches > -1)
            {
                launches++;
                if (launches >= launchCount)
                {
                    popup.SetActive(true);
                    PlayerPrefs.SetInt("dayStart", -1);
                    PlayerPrefs.SetInt("launchCount", -1);
                }
                else
                {
                    PlayerPrefs.SetInt("launchCount", launches);
                }
            }
        }

        if (dayCountEnabled)
        {
            var dayStart = PlayerPrefs.GetInt("dayStart", 0);
            // 0 means no start day is stored yet, so the first run records today's midnight in
            // seconds and shows nothing.
            if (dayStart == 0)
            {
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                PlayerPrefs.SetInt("dayStart", (int)(UnixTimestampFromDateTime(now)));
            }
            else if (dayStart > -1)
            {
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                long time = UnixTimestampFromDateTime(now);
                // With dayCount 3, a start stored at midnight of day 0 triggers on any launch from
                // day 3 on, when 259200 seconds have passed.
                if ((time - dayStart) >= 86400 * dayCount)
                {
                    popup.SetActive(true);
                    PlayerPrefs.SetInt("dayStart", -1);
                    PlayerPrefs.SetInt("launchCount", -1);
                }
            }
        }
    }

    public static long UnixTimestampFromDateTime(DateTime date)
    {
        // Both DateTimes are plain calendar values, so no time zone conversion happens; the
        // callers above only use differences between results.
        long unixTimestamp = date.Ticks - new DateTime(1970, 1, 1).Ticks;
        unixTimestamp /= TimeSpan.TicksPerSecond;
        return unixTimestamp;
    }

    public void AskForRate( )
    {
        Mixpanel.SendEvent("Rate_pressed");

        Application.OpenURL("market://details?id=com.zennerix.androidapp");

        popup.SetActive(false);
    }

    public void ClosePopup()
    {
        Mixpanel.SendEvent("Close_Rate_pressed");
        popup.SetActive(false);
    }
}
