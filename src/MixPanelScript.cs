/*
 * Sets up the MobileAppTracking binding and Mixpanel on Awake. It picks the dev or prod token by
 * build type, adds device details as super properties and marks returning users with a PlayerPrefs
 * flag. It then sends an app_open event and a user record named by the Mixpanel distinct ID, and
 * passes that same ID to the tracking binding before measuring the session.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MixPanelScript : MonoBehaviour
{
    public string mobileapptrackingAdvertiserId = "MobileAppTracking_Advertiser_ID";
    public string mobileapptrackingConversionKey = "MobileAppTracking_Conversion_Key";
    public string mixpanelDevToken = "Mixpanel_Dev_Token";
    public string mixpanelProdToken = "Mixpanel_Prod_Token";

    void Awake()
    {
        // Initialize MobieAppTracking module
        MATBinding.Init(mobileapptrackingAdvertiserId, mobileapptrackingConversionKey);

        // Debug.isDebugBuild is true in the editor and in development builds, so those report
        // under the dev token.
        if (Debug.isDebugBuild) {
            Mixpanel.Token = mixpanelDevToken;
        } else {
            Mixpanel.Token = mixpanelProdToken;
        }

        Mixpanel.SuperProperties.Add("platform", Application.platform.ToString());
        Mixpanel.SuperProperties.Add("quality", QualitySettings.names[QualitySettings.GetQualityLevel()]);
        Mixpanel.SuperProperties.Add("fullscreen", Screen.fullScreen);
        Mixpanel.SuperProperties.Add("resolution", Screen.width + "x" + Screen.height);

        // The "registered" key reads 0 only on a device where it was never set, so the first run
        // stores 1 and every later run is reported as an existing user.
        if (PlayerPrefs.GetInt("registered", 0) != 0)
        {
            // Indicate existing user to MobieAppTracking module
            MATBinding.SetExistingUser(true);
        }
        else
        {
            PlayerPrefs.SetInt("registered", 1);
        }

        Mixpanel.SendEvent("app_open");

        Dictionary<string, object> user = new Dictionary<string, object>();
        user.Add("$name", Mixpanel.DistinctID);
        Mixpanel.SendUser(user);

        // Set Mixpanel user ID on MobieAppTracking module
        MATBinding.SetUserId(Mixpanel.DistinctID);

        // Track app install with/without attribution
        MATBinding.MeasureSession();
    }
}
