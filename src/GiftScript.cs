/*
 * Drives a subscription pop-up that slides in from an off-screen position after a delay and
 * collects an email address. Start decides from PlayerPrefs whether the pop-up may appear this
 * launch, based on a stored day stamp and a per-day launch counter. Once waiting is set to true,
 * Update counts time and slides the panel in after durationWait seconds. Subscribe validates the
 * email, reports it to Mixpanel and posts it with the stored favorite links to url; success
 * records the subscription permanently and hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using System.Text.RegularExpressions;

public class GiftScript : MonoBehaviour {

	public static GiftScript instance;
	public string url = "https://google.fr";

	public float durationWait;
	public int nbMaxPerDay;
	public Vector3 positionHidden;

	public InputField inputEmail;
	public GameObject loading;

	public bool clearSubscription;

	private bool _waiting;
	/// <summary>
	/// Setting true is ignored unless canWait allows it, and otherwise restarts the timer; setting
	/// false always applies.
	/// </summary>
	public bool waiting
	{
		get
		{
			return _waiting;
		}
		set
		{
			if(value == true)
			{
				if(!canWait)
					return;
				currentWaiting = 0;
			}

			_waiting = value;
		}
	}

	private bool canWait; // ce jour ci on peut faire apparaitre (nb pop up / jour)

	private float currentWaiting;

	private Vector3 positionStart;
	private Transform transformCached;

	private bool subscribed;

	void Start () {
		instance = this;





		canWait = true;
		waiting = false;

		transformCached = transform;
		positionStart = transformCached.position;
		// positionHidden is entered as screen fractions: (0.5, -1, 0) on a 1080x1920 screen
		// becomes (540, -1920, 0).
		positionHidden = new Vector3(positionHidden.x*Screen.width, positionHidden.y*Screen.height, positionHidden.z);
		transformCached.position = positionHidden;



		if(clearSubscription)
			PlayerPrefs.SetInt("Subscribed", 0);
		// A subscribed user returns with canWait still true, but Update exits early for subscribed
		// users anyway.
		subscribed = PlayerPrefs.GetInt("Subscribed", 0) == 1 ? true : false;
		if(subscribed)
		{
			return;
		}

		canWait = false;

		// Example with nbMaxPerDay 3: the first launch of a day stores the day stamp and count 1;
		// launches two and three store 2 and 3; the fourth stores -1, which blocks every further
		// launch that day until the stamp changes. A negative stored stamp leaves canWait false.
		int lastSessionLaunch = PlayerPrefs.GetInt("lastSessionLaunch", 0);
		if(lastSessionLaunch == 0)
		{
			DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			PlayerPrefs.SetInt("lastSessionLaunch", (int)UnixTimestampFromDateTime(current));
			PlayerPrefs.SetInt("nbTimesThisDay", 1);
			canWait = true;
		}
		else if(lastSessionLaunch > -1)
		{
			DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			long currentLong = UnixTimestampFromDateTime(current);
			if(currentLong != lastSessionLaunch)
			{
				PlayerPrefs.SetInt("lastSessionLaunch", (int)currentLong);
				PlayerPrefs.SetInt("nbTimesThisDay", 1);
				canWait = true;
			}
			else
			{
				int nbTimesThisDay = PlayerPrefs.GetInt("nbTimesThisDay", 0);
				if(nbTimesThisDay > -1)
				{
					nbTimesThisDay ++;
					if(nbTimesThisDay > nbMaxPerDay)
					{
						PlayerPrefs.SetInt("nbTimesThisDay", -1);
						//can't wait anymore today
					}
					else
					{
						PlayerPrefs.SetInt("nbTimesThisDay", nbTimesThisDay);
						canWait = true;
					}
				}


			}
		}



	}

	/// <summary>
	/// Counts whole seconds since 1970-01-01 with no time-zone conversion, so the day stamps in
	/// Start mark local midnight; for example, 1970-01-02 gives 86400.
	/// </summary>
	public static long UnixTimestampFromDateTime( DateTime date )
	{
		long unixTimestamp = date.Ticks - new DateTime(1970, 1, 1).Ticks;
		unixTimestamp /= TimeSpan.TicksPerSecond;
		return unixTimestamp;
	}

	void Update () {

		if(subscribed)
			return;

		if(!waiting)
			return;

		// The pop-up appears once per wait, because waiting is cleared right after AnimShow.
		currentWaiting += Time.deltaTime;
		if(currentWaiting > durationWait)
		{
			currentWaiting = 0;
			AnimShow();
			waiting = false;
		}
	}

	public void AnimShow()
	{
		transformCached.DOMove(positionStart, 0.5f);

	}

	public void AnimHide()
	{
		transformCached.DOMove(positionHidden, 0.5f);
		// Clearing canWait makes any later attempt to set waiting to true in this session do
		// nothing.
		canWait = false;
	}

	public void Subscribe()
	{
	   // The text is upper-cased before matching, so the pattern only needs upper-case letters;
	   // the address is then lower-cased for sending.
	   if (Regex.IsMatch(inputEmail.text.ToUpper(), "[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,4}"))
	   {
		string userEmail = inputEmail.text.ToLower();
		Dictionary<string, object> userMixpanel = new Dictionary<string, object>();
		userMixpanel.Add("$name", userEmail);
		userMixpanel.Add("$email", userEmail);
		Mixpanel.SendUser(userMixpanel);
		Mixpanel.SendEvent("Subscription");

		//Subscribe
		Dictionary<string, object> subscription = new Dictionary<string, object>();
		subscription.Add("Email", userEmail);

		if(!File.Exists(Application.persistentDataPath + "/Zennerix-Favorites.json"))
		{
			File.WriteAllText(Application.persistentDataPath + "/Zennerix-Favorites.json", "{}");
		}
		
		string jsonString = File.ReadAllText(Application.persistentDataPath + "/Zennerix-Favorites.json");
		
		Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
		if(dict.Count > 0)
		{
			List<string> urls = new List<string>();
			foreach(KeyValuePair<string, object> favorite in dict)
			{
				
				Dictionary<string, object> favoriteInfos = favorite.Value as Dictionary<string, object>;

				urls.Add((string)favoriteInfos["link"]);
			}
			// Urls is added only when the favorites file has entries, so the payload may hold
			// Email alone.
			subscription.Add("Urls", urls);
		}
		string subscriptionJson = Json.Serialize(subscription);

		StartCoroutine(SendSubscription(subscriptionJson));
	   }
	}

	IEnumerator SendSubscription(string subscriptionJson)
	{
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		byte[] bytesJson = System.Text.Encoding.UTF8.GetBytes (subscriptionJson);
		// Passing post data makes WWW send a POST with the JSON body and header.
		WWW www = new WWW(url, bytesJson, headers);
		
		loading.SetActive(true);
		yield return www;
		loading.SetActive(false);
		
		if(www.error != null && www.error.Length > 0)
		{
			print(www.error);
			// The branches match on the first three characters of the error text, read as an HTTP
			// status code.
			if(www.error.Substring(0,3).Equals("400"))
			{
			//Email not valid
			}
			else if(www.error.Substring(0,3).Equals("500"))
			{
			//# Internal Server Error
			}
			else
			{
			 //#Error Connection Internet
			}
			
		}
		else
		{
			subscribed = true;
			// Only a request without an error reaches here; storing 1 keeps later launches of
			// Start from showing the pop-up.
			PlayerPrefs.SetInt("Subscribed", 1);

				AnimHide();
		}
	}
}
