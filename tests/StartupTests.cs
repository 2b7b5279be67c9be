/*
 * Tests check what Launch sets up: the dataset copied into the data folder, the image targets with
 * their painting children and handler fields, the analytics calls, the screen-dependent layout and
 * a few single-purpose buttons. Several tests call Launch again to see what survives between
 * launches, such as the copied dataset files, the existing-user report and stored preferences.
 * Results are read back through test doubles such as Printed, EngineHost.errors,
 * Application.lastOpenedURL and Application.lastLoadedLevel.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1, 16, 19 and 20: start-up, analytics, layout helpers and the small buttons.</summary>
public class StartupTests : AppTest
{
	[Fact]
	public void EveryTargetGetsThePaintingOfItsLatestStartedArtwork()
	{
		Launch();
		Assert.True(File.Exists(data + "/target.xml"));
		Assert.True(File.Exists(data + "/target.dat"));
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		// The tracker holds exactly one dataset right after launch while the tracker itself is not
		// yet active.
		Assert.False(tracker.IsActive);
		Assert.Single(tracker.GetActiveDataSets());
		Assert.True(tracker.extendedTrackingPersisted);

		GameObject target = app.Find("target1test");
		ZennerixTrackableEventHandler handler = target.GetComponent<ZennerixTrackableEventHandler>();
		Assert.Equal("Harbour at Dawn", handler.title);
		// targetName "11" and targetId 1 differ, so they are filled from separate values.
		Assert.Equal("11", handler.targetName);
		Assert.Equal(1, handler.targetId);
		Assert.Equal("Canvas", handler.displayProductType);
		Assert.Equal("https://artshop.example/artworks/11", handler.link);
		Assert.Equal(600, handler.imageHeight);
		// The painting is the target's first child; its UVMaker draws the same texture as the
		// handler's image, and the target keeps no MeshRenderer.
		Transform painting = target.transform.GetChild(0);
		Assert.Same(handler.image, painting.GetComponent<UVMaker>().targetTexture);
		Assert.NotNull(painting.GetComponent<ZoomScript>());
		Assert.NotNull(target.GetComponent<TurnOffBehaviour>());
		Assert.Null(target.GetComponent<MeshRenderer>());
		Assert.True(((ImageTarget)target.GetComponent<ImageTargetBehaviour>().Trackable).extendedTracking);
		Assert.Equal("2", app.Find("target2test").GetComponent<ZennerixTrackableEventHandler>().targetName);
	}

	[Fact]
	public void DatasetIsCopiedOnceAndAgainWhenAPartIsMissing()
	{
		Launch();
		// Both files still exist, so the next Launch does not copy again and only the one target
		// left in target.xml registers; deleting target.dat forces a fresh copy and two targets
		// return.
		File.WriteAllText(data + "/target.xml", "<QCARConfig><ImageTarget name=\"target1test\" /></QCARConfig>");
		Launch();
		Assert.Single(TrackerManager.Instance.GetStateManager().GetTrackableBehaviours());
		File.Delete(data + "/target.dat");
		Launch();
		Assert.Equal(2, TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Count());
	}

	[Fact]
	public void AnalyticsAtLaunchTellAnExistingUserFromTheSecondLaunch()
	{
		Launch();
		Assert.Equal("Mixpanel_Prod_Token", Mixpanel.Token);
		Assert.Equal("1080x1920", Mixpanel.SuperProperties["resolution"]);
		Assert.Equal("Good", Mixpanel.SuperProperties["quality"]);
		// The first launch sends app_open, the user id and a session measure, but reports an
		// existing user only from the second launch on.
		Assert.True(Printed("Mixpanel event app_open"));
		Assert.True(Printed("MAT user id " + Mixpanel.DistinctID));
		Assert.True(Printed("MAT measure session"));
		Assert.False(Printed("MAT existing user"));
		Launch();
		Assert.True(Printed("MAT existing user True"));
	}

	[Fact]
	public void LayoutFollowsTheScreen()
	{
		Launch();
		Launch();
		Image logo = Get<Image>("Logo");
		// The @3x sprites and the 360 by 120 logo size go with the 1080x1920 test screen reported
		// in the analytics test.
		Assert.Equal("Logo@3x", logo.sprite.name);
		Assert.Equal(new Vector2(360, 120).ToString(), ((RectTransform)logo.transform).sizeDelta.ToString());
		Assert.Equal("CapturePressed@3x", Get<Button>("Capture").spriteState.pressedSprite.name);
		Assert.Equal(430, ((RectTransform)app.Find("Size").transform).sizeDelta.x);
		Assert.Equal(830, ((RectTransform)app.Find("Frame").transform).sizeDelta.x);
		Assert.False(Screen.fullScreen);
		Assert.Equal(0, ((RectTransform)app.Find("Logo").transform).anchoredPosition.y);

		// In the editor the items make room for a status bar of 30 px.
		Application.isEditor = true;
		// The bar stays inactive until its item lists are set, so it starts with them in place.
		var bar = new GameObject("Bar");
		bar.SetActive(false);
		StatusBarScript status = bar.AddComponent<StatusBarScript>();
		status.toMoveItems = new[] { (RectTransform)app.Find("Logo").transform };
		status.toShrinkItems = new[] { (RectTransform)app.Find("FavoritesViewport").transform };
		status.toGrowItems = new RectTransform[0];
		bar.SetActive(true);
		// The logo moves down by the 30 px bar to -30; the viewport shrinks by 30 to 1470 and
		// moves by half the bar, to -15.
		Assert.Equal(-30, ((RectTransform)app.Find("Logo").transform).anchoredPosition.y);
		Assert.Equal(1470, ((RectTransform)app.Find("FavoritesViewport").transform).sizeDelta.y);
		Assert.Equal(-15, ((RectTransform)app.Find("FavoritesViewport").transform).anchoredPosition.y);
	}

	[Fact]
	public void SmallButtons()
	{
		Launch();
		Do("Support EmailScript.EmailToSupport");
		Assert.Equal("mailto:support@artshop.example", Application.lastOpenedURL);

		// The crash button yields exactly one UnassignedReferenceException; clearing the list
		// keeps it from affecting later checks.
		Do("Crash CrashScript.Crash");
		Assert.IsType<UnassignedReferenceException>(Assert.Single(EngineHost.errors));
		EngineHost.errors.Clear();

		// While ARCamera keeps its tag no level is loaded; once it is retagged Untagged,
		// EnableTracker loads the SceneLoader level.
		Do("Screen0 TargetVisibleScript.EnableTracker");
		Assert.Null(Application.lastLoadedLevel);
		app.Find("ARCamera").tag = "Untagged";
		Do("Screen0 TargetVisibleScript.EnableTracker");
		Assert.Equal("SceneLoader", Application.lastLoadedLevel);

		// After ErasePrefs, the next Launch behaves like a first launch, so Screen0 starts
		// inactive again.
		Do("ARCamera TargetManager.ErasePrefs");
		Launch();
		Assert.False(app.Find("Screen0").activeSelf);
	}
}
