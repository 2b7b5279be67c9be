/*
 * Checks the gift pop-up, the rate pop-up and view statistics across relaunches within one test,
 * which keep what earlier launches stored. The gift's state is read from its position: (540, -960)
 * is below the 1080 x 1920 screen and (540, 960) is its centre. Uploads and subscriptions go to
 * the local server, and the tests read its files in ServerData back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13, 14 and 15: the gift pop-up, the rate pop-up and the view statistics.</summary>
public class PopupTests : AppTest
{
	Vector3 GiftPosition()
	{
		return app.Find("Gift").transform.position;
	}

	[Fact]
	public void GiftShowsWhileATargetIsInViewAtMostTwiceADay()
	{
		Launch();
		Launch();
		SeeArtwork();
		Assert.Equal(new Vector3(540, -960, 0).ToString(), GiftPosition().ToString());
		// After five seconds in view the gift slides up to the centre.
		Do("wait 5");
		Assert.Equal(new Vector3(540, 960, 0).ToString(), GiftPosition().ToString());

		// On a third launch the same day, six seconds in view leave it below the screen.
		Launch();
		SeeArtwork();
		Do("wait 6");
		Assert.Equal(new Vector3(540, -960, 0).ToString(), GiftPosition().ToString());
	}

	[Fact]
	public void SubscribingWithAnEmailPostsItWithTheFavoritesLinks()
	{
		Launch();
		SeeArtwork();
		// An address that is not an email is not sent, so no Subscription event is logged.
		Do("Found InfosTargetScript.AddToFavorite", "type GiftEmail not an email", "Gift GiftScript.Subscribe");
		Assert.False(Printed("Mixpanel event Subscription"));

		// The server rejects this one with 400: Subscribed stays 0 and the spinner is hidden
		// again.
		Do("type GiftEmail x Ana@Example.com", "Gift GiftScript.Subscribe");
		Assert.True(Printed("400 Bad Request"));
		Assert.Equal(0, PlayerPrefs.GetInt("Subscribed"));
		Assert.False(app.Find("GiftLoading").activeSelf);

		Do("type GiftEmail Ana@Example.com", "Gift GiftScript.Subscribe");
		Assert.Equal(1, PlayerPrefs.GetInt("Subscribed"));
		// The address is sent lower-cased, together with the links of the favourites added before.
		Assert.Contains("{\"Email\":\"ana@example.com\",\"Urls\":[\"https://artshop.example/products/12345\"]}", File.ReadAllText(ServerData + "/subscriptions.txt"));
		Assert.Equal(new Vector3(540, -960, 0).ToString(), GiftPosition().ToString());

		Launch();
		SeeArtwork();
		Do("wait 6");
		Assert.Equal(new Vector3(540, -960, 0).ToString(), GiftPosition().ToString());
	}

	[Fact]
	public void RatePopupShowsOnceAfterFiveLaunches()
	{
		// Launches 1 to 4 show no rate pop-up. The fifth does, and no launch after AskForRate
		// shows it.
		for (int launch = 1; launch < 5; launch++)
		{
			Launch();
			Assert.False(app.Find("RatePopup").activeSelf);
		}
		Launch();
		Assert.True(app.Find("RatePopup").activeSelf);
		Do("Rate RateAppScript.AskForRate");
		Assert.Equal("market://details?id=com.zennerix.androidapp", Application.lastOpenedURL);
		Assert.False(app.Find("RatePopup").activeSelf);
		Launch();
		Assert.False(app.Find("RatePopup").activeSelf);
	}

	[Fact]
	public void RatePopupShowsThreeDaysAfterTheFirstLaunch()
	{
		Launch();
		DateTime today = DateTime.Today;
		// dayStart is a Unix timestamp in seconds. Two days back is not enough, while three days
		// back shows the pop-up.
		PlayerPrefs.SetInt("dayStart", (int)RateAppScript.UnixTimestampFromDateTime(today.AddDays(-2)));
		Launch();
		Assert.False(app.Find("RatePopup").activeSelf);
		PlayerPrefs.SetInt("dayStart", (int)RateAppScript.UnixTimestampFromDateTime(today.AddDays(-3)));
		Launch();
		Assert.True(app.Find("RatePopup").activeSelf);
		Do("Rate RateAppScript.ClosePopup");
		Assert.False(app.Find("RatePopup").activeSelf);
		Assert.True(Printed("Mixpanel event Close_Rate_pressed"));
	}

	[Fact]
	public void ViewsAreCountedAndUploaded()
	{
		Launch();
		Launch();
		SeeArtwork();
		// Losing the target and seeing it again counts a second scan and a second view of image
		// 12345.
		Do("lose target1test", "see target1test");
		string stats = File.ReadAllText(data + "/stats.json");
		Assert.Equal("{\"targets\":[{\"id\":1,\"scan_count\":2,\"images\":[{\"id\":12345,\"view_count\":2}]}]}", stats);
		Assert.Equal(0, PlayerPrefs.GetInt("dataToSave"));
		// A successful upload appends the same JSON and a newline to the server's stats.txt, and
		// clears dataToSave.
		Assert.EndsWith(stats + "\n", File.ReadAllText(ServerData + "/stats.txt"));
	}

	[Fact]
	public void FailedUploadIsTriedAgainLaterAndAtTheNextLaunch()
	{
		Launch();
		Launch();
		// An unknown path makes the upload fail with 404, which leaves dataToSave set.
		Get<StatsManagerScript>("ARCamera").url = Server + "/nowhere";
		SeeArtwork();
		Assert.True(Printed("404 Not Found"));
		Assert.Equal(1, PlayerPrefs.GetInt("dataToSave"));

		// The next launch builds its own StatsManagerScript, whose upload succeeds and clears the
		// flag.
		Launch();
		Assert.Equal(0, PlayerPrefs.GetInt("dataToSave"));

		Get<StatsManagerScript>("ARCamera").url = Server + "/nowhere";
		SeeArtwork();
		Get<StatsManagerScript>("ARCamera").url = Server + "/stats";
		// With the url restored, the retry comes between 290 and 305 seconds after the failure.
		Do("wait 290");
		Assert.Equal(1, PlayerPrefs.GetInt("dataToSave"));
		Do("wait 15");
		Assert.Equal(0, PlayerPrefs.GetInt("dataToSave"));
	}
}
