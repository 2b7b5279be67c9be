/*
 * Takes photos with a short press and clips with a long one on the seen artwork. The tests check
 * the files under the test's data folder, the album in Zennerix-Photos.json, the photo screen
 * Screen2 and the library screen Screen4. EngineHost.screen sets the pixels the capture reads, so
 * the tests can see where a thumbnail was cropped. Photos are numbered from 1 in Screenshots and
 * clips in their own Videos folder. PelbenixHooksUnity.screenshotPath names the item last shown.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10, 11 and 12: photos, clips and the photo library.</summary>
public class PhotoTests : AppTest
{
	List<object> Album()
	{
		var album = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(data + "/Zennerix-Photos.json"));
		// The album's screenshots object holds a list under the key Target, with one dictionary
		// per photo or clip in the order taken.
		return (List<object>)((Dictionary<string, object>)album["screenshots"])["Target"];
	}

	/// <summary>The camera shows a white square between black bands above and below it.</summary>
	static void ShowWhiteSquare()
	{
		var screen = new Color[1080 * 1920];
		for (int i = 0; i < screen.Length; i++)
		{
			// Index i lies on row i / 1080 of a 1080 x 1920 screen. Rows 420 to 1499 are white,
			// making a 1080 square with 420 black rows above and below it.
			screen[i] = i / 1080 >= 420 && i / 1080 < 1500 ? Color.white : new Color(0, 0, 0, 1);
		}
		EngineHost.screen = screen;
	}

	/// <summary>A thumbnail of the centred square: a third of the screen wide and white to its edges.</summary>
	void AssertSquareThumbnail(string file)
	{
		var thumbnail = new Texture2D(1, 1);
		thumbnail.LoadImage(File.ReadAllBytes(data + file));
		Assert.Equal(360, thumbnail.width);
		Assert.Equal(360, thumbnail.height);
		// 360 is 1080 / 3. Pixels 5 rows in from either edge are white, so the crop is the square
		// and not the black bands.
		Assert.True(thumbnail.GetPixels(180, 5, 1, 1)[0].r > 0.9f);
		Assert.True(thumbnail.GetPixels(180, 354, 1, 1)[0].r > 0.9f);
	}

	[Fact]
	public void ShortPressTakesAPhoto()
	{
		Launch();
		Launch();
		SeeArtwork();
		Do("press 0.2");
		Assert.Equal("Screen2", ActualScreen());
		Assert.False(app.Find("Found").activeSelf);
		Image photo = Get<Image>("Photo");
		Assert.True(photo.enabled);
		// The full 1920-high capture is shown on Screen2. A copy goes to sdcard and is announced
		// with scanFile.
		Assert.Equal(1920, photo.sprite.rect.height);
		Assert.True(File.Exists(data + "/Screenshots/Zennerix-1.jpg"));
		Assert.True(File.Exists(data + "/sdcard/Zennerix-1.jpg"));
		Assert.True(Printed("scanFile " + data + "/sdcard/Zennerix-1.jpg"));
		var shot = (Dictionary<string, object>)Album()[0];
		Assert.Equal("/Screenshots/Zennerix-1.jpg", shot["file"]);
		Assert.Equal(1L, shot["num"]);
		Assert.Equal("/Screenshots/Zennerix-1.jpg", PelbenixHooksUnity.screenshotPath);
		Assert.True(app.Find("Share").activeSelf);
		// The photo screen rules out landscape until Quitting.
		Assert.False(Screen.autorotateToLandscapeLeft);
		Get<PostPhotos>("Photo").Quitting();
		Assert.True(Screen.autorotateToLandscapeLeft);
	}

	[Fact]
	public void PhotoIsListedWithItsThumbnail()
	{
		Launch();
		Launch();
		SeeArtwork();
		ShowWhiteSquare();
		Do("press 0.2");
		AssertSquareThumbnail((string)((Dictionary<string, object>)Album()[0])["thumbnail"]);
	}

	[Fact]
	public void LongPressRecordsAClipAndPlaysItBack()
	{
		Launch();
		Launch();
		SeeArtwork();
		ShowWhiteSquare();
		// A one-second press records a clip, and the wait lets recording finish before the album
		// is read.
		Do("press 1", "wait 2");
		Assert.Equal("Screen2", ActualScreen());
		var clip = (Dictionary<string, object>)Album()[0];
		AssertSquareThumbnail((string)clip["thumbnail"]);
		// images is a format pattern for the frame files, and file names the first frame, which
		// also stands for the clip.
		Assert.Equal("/Videos/Zennerix-1/{0}.jpg", clip["images"]);
		Assert.Equal("/Videos/Zennerix-1/1.jpg", clip["file"]);
		// The folder holds one more jpg than the 49 numbered frames, and numbering stops before
		// 50.jpg.
		Assert.Equal(49, Directory.GetFiles(data + "/Videos/Zennerix-1", "?*.jpg").Length - 1);
		Assert.False(File.Exists(data + "/Videos/Zennerix-1/50.jpg"));
		Assert.Equal("/Videos/Zennerix-1/1.jpg", PelbenixHooksUnity.screenshotPath);
		GameObject play = app.Find("PlayButton");
		Assert.True(play.activeSelf);

		// 49 frames at 0.04 s take 1.96 s.
		Do("Photo VideoPlaybackScript.VideoStart");
		Assert.False(play.activeSelf);
		Do("wait 1.5");
		Assert.True(play.activeSelf);
	}

	[Fact]
	public void LibraryShowsThumbnailsThreeARowAndOpensPhotosAndClips()
	{
		Launch();
		Launch();
		SeeArtwork();
		Do("press 1", "wait 2");
		for (int i = 0; i < 3; i++)
		{
			// Each round leaves the photo screen, returns to Screen0 and presses again, adding
			// photos 2 to 4.
			Do("Screen0 TargetVisibleScript.instanceQuittingScreenShot", "Screen0 SceneLoader.Load", "press 0.2");
		}
		Do("LibraryButton SceneLoader.Load", "Screen4 ThumbnailLoaderScript.LoadThumbnails", "LibraryButton PhotoLibraryThumbnailScript.CreatePhotoLibraryThumbnail");
		Assert.Equal("Screen4", ActualScreen());
		Transform list = app.Find("LibraryList").transform;
		Assert.Equal(5, list.childCount);
		// Items sit three to a row in 360-wide cells after the first child: item i is at x = (i %
		// 3) * 360 and y = -(i / 3) * 360. So child 3, item 2, is at (720, 0) and child 4, item 3,
		// starts row two at (0, -360).
		Assert.Equal(new Vector2(0, -360).ToString(), ((RectTransform)list.GetChild(4)).anchoredPosition.ToString());
		Assert.Equal(new Vector2(720, 0).ToString(), ((RectTransform)list.GetChild(3)).anchoredPosition.ToString());
		Assert.Equal(360, list.GetChild(1).GetComponent<Image>().sprite.rect.width);
		Assert.Equal(360, ((RectTransform)list.GetChild(1)).sizeDelta.x);
		Assert.Equal(144, Get<Image>("LibraryButton").sprite.rect.width);

		// The first is the clip: it keeps its video mark and plays; the others lose it.
		PhotoDetailScript clip = list.GetChild(1).GetComponent<PhotoDetailScript>();
		Assert.True(clip.video);
		Assert.False(list.GetChild(2).GetComponent<PhotoDetailScript>().video);
		clip.PhotoClicked();
		Do("wait 0.1");
		Assert.Equal("Screen2", ActualScreen());
		Assert.Equal("/Videos/Zennerix-1/1.jpg", PelbenixHooksUnity.screenshotPath);
		Assert.True(app.Find("PlayButton").activeSelf);
		Texture2D clipStill = Get<Image>("Photo").sprite.texture;

		SceneLoader.loadScene(app.Find("Screen4"));
		list.GetChild(4).GetComponent<PhotoDetailScript>().PhotoClicked();
		Do("wait 0.1");
		Assert.Equal("/Screenshots/Zennerix-4.jpg", PelbenixHooksUnity.screenshotPath);
		Assert.Equal(1920, Get<Image>("Photo").sprite.rect.height);
		// Each tap frees the photo of the tap before, and each reload the thumbnails before.
		Assert.True(clipStill == null);
		Texture2D thumbnail = list.GetChild(1).GetComponent<Image>().sprite.texture;
		Do("Screen4 ThumbnailLoaderScript.LoadThumbnails");
		Assert.True(thumbnail == null);
		Assert.Equal(5, list.childCount);
	}
}
