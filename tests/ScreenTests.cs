/*
 * Tests drive the app through the AppTest helpers Launch, EnterCode, Do and ActualScreen, then
 * check which screen carries the current-screen tag and which elements are active. Every test
 * begins with Launch, and the first test also relies on what a second Launch keeps from the first.
 * Shown reads the static visibilityManagers list on TargetVisibleScript, so its arrays follow that
 * list's order. SceneLoader.loadScene and the static table in AnimationScript are also called
 * directly, without going through user input.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 2 and 17: the first launch, the UI switchboard, the screens and the animation table.</summary>
public class ScreenTests : AppTest
{
	[Fact]
	public void WelcomeScreenComesAfterTheFirstCodeOfTheFirstLaunchOnly()
	{
		Launch();
		Assert.False(app.Find("Screen0").activeSelf);
		EnterCode("12345");
		Assert.Equal("Welcome", ActualScreen());
		Do("Welcome SceneLoader.Load");
		Assert.Equal("Screen0", ActualScreen());
		Assert.True(app.Find("Screen0").activeSelf);

		// The second Launch keeps what the first one stored, so the same code now lands straight
		// on Screen0 and skips Welcome.
		Launch();
		Assert.True(app.Find("Screen0").activeSelf);
		EnterCode("12345");
		Assert.Equal("Screen0", ActualScreen());
	}

	[Fact]
	public void EachElementShowsByTheStateItsFlagsName()
	{
		Launch();
		// Hiding the code field is what starts TargetVisibleScript, as the started flag confirms;
		// before that, state changes are not redrawn.
		Do("CodeField CodeViewScript.Hide");
		Assert.True(TargetVisibleScript.started);
		// The launch screen's favourite button stays hidden without a favourite.
		Assert.Equal(new[] { "FirstCodeInfo" }, Shown());

		// Clearing firstOpen marks a code as already entered, so the tracker states below pick
		// their own sets instead of the launch set.
		CodeViewScript.firstOpen = false;
		TargetVisibleScript.TrackerFound();
		Assert.Equal(new[] { "Found", "Capture", "Logo", "NewCode", "InfoButton", "Size", "Frame", "Favorite", "BackCode" }, Shown());
		TargetVisibleScript.TrackerLost();
		Assert.Equal(new[] { "Framer", "Help", "Capture", "Logo", "NewCode", "InfoButton", "Favorite", "BackCode" }, Shown());
		// A screenshot in progress leaves only Logo, and viewing it shows only Share and Close;
		// quitting returns to a state that includes Help.
		TargetVisibleScript.TakingScreenShot();
		Assert.Equal(new[] { "Logo" }, Shown());
		TargetVisibleScript.ViewingScreenShot();
		Assert.Equal(new[] { "Share", "Close" }, Shown());
		TargetVisibleScript.QuittingScreenShot();
		Assert.Contains("Help", Shown());

		// The user's toggle and a closed element win over every state.
		TargetVisibleScript.visibilityManagers[2].hiddenByUser = true;
		Assert.DoesNotContain("Help", Shown());
		TargetVisibleScript.visibilityManagers[2].hiddenByUser = false;
		TargetVisibleScript.visibilityManagers[2].Close();
		// Lost state normally shows Help, so Help still being absent here shows that Close
		// outlasts the next state change.
		TargetVisibleScript.TrackerLost();
		Assert.DoesNotContain("Help", Shown());
	}

	[Fact]
	public void FirstCodeTypedOnTheCodeScreenStartsTheUi()
	{
		Launch();
		EnterCode("12345");
		// "lose target1test" drives the tracker-lost state and yields the same set that
		// TrackerLost gave in the test above.
		Do("Welcome SceneLoader.Load", "lose target1test");
		Assert.Equal(new[] { "Framer", "Help", "Capture", "Logo", "NewCode", "InfoButton", "Favorite", "BackCode" }, Shown());
	}

	[Fact]
	public void NothingIsRedrawnBeforeTheUiIsStarted()
	{
		Launch();
		// Had this state been applied, only Logo would be active, so Help still showing proves
		// nothing was redrawn.
		TargetVisibleScript.TakingScreenShot();
		Assert.Contains("Help", Shown());
	}

	/// <summary>
	/// Names come out in list order, so the asserted arrays must match that order exactly and not
	/// just the membership.
	/// </summary>
	static string[] Shown()
	{
		var shown = new System.Collections.Generic.List<string>();
		foreach (VisibilityManagerScript vms in TargetVisibleScript.visibilityManagers)
		{
			if (vms.gameObject.activeSelf)
			{
				shown.Add(vms.name);
			}
		}
		return shown.ToArray();
	}

	[Fact]
	public void LoadingAScreenClosesTheOldOneAndTagsTheNew()
	{
		Launch();
		GameObject screen1 = app.Find("Screen1");
		GameObject screen3 = app.Find("Screen3");
		// loadScene returns the screen it opened; Screen1, current after Launch, loses the tag and
		// gets the Close trigger.
		Assert.Same(screen3, SceneLoader.loadScene(screen3));
		Assert.Equal("", screen1.tag);
		Assert.Equal("Close", screen1.GetComponent<Animator>().lastTrigger);
		Assert.Equal("Open", screen3.GetComponent<Animator>().lastTrigger);
		Assert.Equal("Screen3", ActualScreen());

		// The same screen again changes nothing; a null one leaves no screen tagged.
		screen3.GetComponent<Animator>().SetTrigger("none");
		SceneLoader.loadScene(screen3);
		Assert.Equal("none", screen3.GetComponent<Animator>().lastTrigger);
		SceneLoader.loadScene(null);
		Assert.Null(GameObject.FindGameObjectWithTag("ActualScreen"));
	}

	[Fact]
	public void AnAnimatedElementWithAVisibilityManagerIsOpenedThroughIt()
	{
		Launch();
		GameObject screen0 = app.Find("Screen0");
		// Opening Screen8 deactivates Screen0; loading Screen0 again must reactivate it through
		// its visibility manager.
		SceneLoader.loadScene(screen0);
		SceneLoader.loadScene(app.Find("Screen8"));
		Assert.False(screen0.activeSelf);
		SceneLoader.loadScene(screen0);
		Assert.True(screen0.activeSelf);
	}

	[Fact]
	public void LoadTakesTheFirstCodeScreenUntilACodeIsEntered()
	{
		Launch();
		SceneLoader loader = app.Find("Screen8").AddComponent<SceneLoader>();
		loader.gameObjectToLoad = app.Find("Screen3");
		loader.gameObjectToLoadIfFirstCode = app.Find("Screen4");
		// firstOpen is still true after Launch, so Load picks gameObjectToLoadIfFirstCode; once
		// cleared, it picks gameObjectToLoad.
		loader.Load();
		Assert.Equal("Screen4", ActualScreen());
		CodeViewScript.firstOpen = false;
		loader.Load();
		Assert.Equal("Screen3", ActualScreen());
	}

	[Fact]
	public void AnimationDoneTableIsSharedStatically()
	{
		Launch();
		var holder = new GameObject("Animations");
		AnimationScript animations = holder.AddComponent<AnimationScript>();
		Assert.Null(AnimationScript.AnimationsDoneStatic);
		animations.AnimationsDone = new[]
		{
			new AnimationScript.AnimationDone { name = "open" },
			new AnimationScript.AnimationDone { name = "open" },
			new AnimationScript.AnimationDone { name = "close", done = true }
		};
		// Both components are added while the holder is inactive, so their start-up runs only when
		// it is reactivated, and the static table ends up as the very same array.
		holder.SetActive(false);
		var other = new GameObject("Other");
		other.transform.SetParent(holder.transform);
		other.AddComponent<AnimationScript>().AnimationsDone = animations.AnimationsDone;
		holder.SetActive(true);
		Assert.Same(animations.AnimationsDone, AnimationScript.AnimationsDoneStatic);
		Assert.True(AnimationScript.IsAnimationDone("close"));
		Assert.False(AnimationScript.IsAnimationDone("unknown"));
		// With two "open" entries, the second is checked and set to done; an unknown name must
		// pass without throwing.
		AnimationScript.SetAnimationDone("open", true);
		Assert.True(animations.AnimationsDone[1].done);
		AnimationScript.SetAnimationDone("unknown", true);
	}
}
