/*
 * Covers favourites, stored as JSON in Zennerix-Favorites.json in the test's data folder, and the
 * share intents the app prints. Tests either add a favourite through InfosTargetScript after
 * seeing the artwork, or write the file by hand with MiniJSON to add invalid or many entries. They
 * then load the favourites screen and check its rows, layout and buttons. Thumbnails are read back
 * with Texture2D.LoadImage to check their size.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8 and 9: favourites and sharing.</summary>
public class FavoriteTests : AppTest
{
	Dictionary<string, object> Favorites()
	{
		// Keys are artwork ids, and each value is a dictionary of that favourite's fields.
		return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(data + "/Zennerix-Favorites.json"));
	}

	[Fact]
	public void AddingAndRemovingAFavorite()
	{
		Launch();
		Launch();
		SeeArtwork();
		Do("Found InfosTargetScript.AddToFavorite");
		var favorite = (Dictionary<string, object>)Favorites()["12345"];
		Assert.Equal("Blue Hour Pier", favorite["title"]);
		Assert.Equal("Fine Art Print", favorite["displayProductType"]);
		// MiniJSON reads whole numbers back as long, hence 12345L.
		Assert.Equal(12345L, favorite["id"]);
		var thumbnail = new Texture2D(1, 1);
		thumbnail.LoadImage(File.ReadAllBytes(data + (string)favorite["imagePath"]));
		// The thumbnail side is a sixth of the screen width: 1080 / 6 = 180 on this portrait
		// screen.
		Assert.Equal(180, thumbnail.width);
		Assert.Equal(180, thumbnail.height);
		Assert.Equal("Favorite", Get<Image>("AddFavorite").sprite.name);
		Assert.Equal("New", Get<Animator>("Favorite").lastTrigger);
		Assert.True(Printed("Mixpanel event Favorite Added"));

		// A second AddToFavorite on the same artwork removes it, leaving an empty object.
		Do("Found InfosTargetScript.AddToFavorite");
		Assert.Empty(Favorites());
		Assert.Equal("NotFavorite", Get<Image>("AddFavorite").sprite.name);
		Assert.True(Printed("Mixpanel event Favorite Removed"));
	}

	[Fact]
	public void ListShowsOneRowPerValidFavorite()
	{
		Launch();
		Launch();
		SeeArtwork();
		// Added with the phone held sideways, so its thumbnail is a sixth of the longer side.
		Screen.width = 1920;
		Screen.height = 1080;
		Do("Found InfosTargetScript.AddToFavorite");
		Screen.width = 1080;
		Screen.height = 1920;
		Dictionary<string, object> favorites = Favorites();
		// Entry 777 has no id, so it gets no row. The list then holds its first child plus one
		// row.
		favorites["777"] = new Dictionary<string, object> { { "title", "No id" }, { "displayProductType", "Print" } };
		File.WriteAllText(data + "/Zennerix-Favorites.json", Json.Serialize(favorites));
		// With the device turned to landscape-left, the favourites screen allows only that
		// orientation until Quitting.
		Do("orient LandscapeLeft", "Favorite SceneLoader.Load", "Screen3 FavoritesLoaderScript.LoadFavorites");
		Assert.Equal("Screen3", ActualScreen());
		Transform list = app.Find("FavoritesList").transform;
		Assert.Equal(2, list.childCount);
		Transform row = list.GetChild(1);
		Assert.Equal("Blue Hour Pier", row.FindChild("Title").GetComponent<Text>().text);
		Assert.Equal("Lena Okafor", row.FindChild("Author").GetComponent<Text>().text);
		Assert.Equal("Fine Art Print", row.FindChild("Origin").GetComponent<Text>().text);
		// 320 = 1920 / 6, taken from the sideways screen at the time the favourite was added, not
		// from the current one.
		Assert.Equal(320, row.FindChild("Thumbnail").GetComponent<Image>().sprite.rect.width);
		Assert.Equal(0, Get<Text>("NoFavorites").color.a);
		Assert.True(Screen.autorotateToLandscapeLeft);
		Assert.False(Screen.autorotateToPortrait);
		Do("Screen3 FavoritesLoaderScript.Quitting");
		Assert.True(Screen.autorotateToPortrait);

		// Buy opens the favourite's link. Changing targetName afterwards makes ViewThisZennerix
		// load code 23456 onto target1test instead.
		Do("FavoriteRow(Clone) FavoriteScript.Buy");
		Assert.Equal("https://artshop.example/products/12345", Application.lastOpenedURL);
		row.GetComponent<FavoriteScript>().targetName = "23456";
		Do("FavoriteRow(Clone) FavoriteScript.ViewThisZennerix");
		Assert.Equal("Green Study", app.Find("target1test").GetComponent<ZennerixTrackableEventHandler>().title);
	}

	[Fact]
	public void EmptyListShowsTheMessageAndALongListScrolls()
	{
		Launch();
		Do("Screen3 FavoritesLoaderScript.LoadFavorites");
		Assert.Equal(1, Get<Text>("NoFavorites").color.a);
		// With no favourites only the first child remains, and the NoFavorites message is opaque.
		Assert.Equal(1, app.Find("FavoritesList").transform.childCount);

		var favorites = new Dictionary<string, object>();
		for (int i = 0; i < 6; i++)
		{
			// Six valid entries, each with an id, so each gets a row.
			favorites["" + i] = new Dictionary<string, object> { { "title", "T" }, { "author", "A" }, { "displayProductType", "Print" }, { "link", "L" }, { "imagePath", "/none.jpg" }, { "id", i } };
		}
		File.WriteAllText(data + "/Zennerix-Favorites.json", Json.Serialize(favorites));
		Do("Screen3 FavoritesLoaderScript.LoadFavorites");
		RectTransform list = (RectTransform)app.Find("FavoritesList").transform;
		Assert.Equal(7, list.childCount);
		// Rows are 296 high: six make 1776, and the list's sizeDelta is that height less 1500. The
		// sixth row sits at -5 * 296 = -1480.
		Assert.Equal(6 * 296 - 1500, list.sizeDelta.y);
		Assert.Equal(6 * 296, list.rect.height);
		Assert.Equal(-5 * 296, ((RectTransform)list.GetChild(6)).anchoredPosition.y);
	}

	[Fact]
	public void LaunchScreenButtonShowsOnlyWithAValidFavorite()
	{
		Launch();
		Do("CodeField CodeViewScript.Hide");
		Assert.False(app.Find("FirstCodeFavorite").activeSelf);
		// An entry without an id does not show the launch-screen favourites button, but the same
		// entry with an id does.
		File.WriteAllText(data + "/Zennerix-Favorites.json", "{\"1\":{\"displayProductType\":\"Print\"}}");
		Launch();
		Do("CodeField CodeViewScript.Hide");
		Assert.False(app.Find("FirstCodeFavorite").activeSelf);
		File.WriteAllText(data + "/Zennerix-Favorites.json", "{\"1\":{\"displayProductType\":\"Print\",\"id\":1}}");
		Launch();
		Do("CodeField CodeViewScript.Hide");
		Assert.True(app.Find("FirstCodeFavorite").activeSelf);
	}

	[Fact]
	public void SharingTheLinkAndThePhoto()
	{
		Launch();
		Launch();
		SeeArtwork();
		Do("Found InfosTargetScript.Buy");
		Assert.True(Printed("startActivity Intent(action=android.intent.action.CHOOSER, android.intent.extra.TITLE=Share, Intent(action=android.intent.action.SEND, type=text/plain, android.intent.extra.TEXT=Blue Hour Pier https://artshop.example/products/12345))"));

		// A short press takes photo 1, which Share sends as a file stream from Screenshots with
		// the same text as the link.
		Do("press 0.2", "Capture RecordButtonScript.Share");
		Assert.True(Printed("Intent(action=android.intent.action.SEND, type=image/jpeg, android.intent.extra.TEXT=Blue Hour Pier https://artshop.example/products/12345, android.intent.extra.STREAM=file://" + data + "/Screenshots/Zennerix-1.jpg)"));
	}
}
