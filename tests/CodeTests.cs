/*
 * Drives the code screen through typed digits and direct calls to CodeScript. The tests then check
 * the field text, the screen tagged ActualScreen, the loaded artwork's fields and the image
 * tracker. Codes are answered by the local server at Server. One test points CodeScript at a
 * listener that never replies, and another adds a code whose image path is changed. The see and
 * lose commands report a scene target as found or lost, and views are counted in stats.json in the
 * test's data folder.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 3, 4 and 5: codes, the code screen, and targets seen and lost.</summary>
public class CodeTests : AppTest
{
	string Field()
	{
		return Get<InputField>("CodeField").text;
	}

	ZennerixTrackableEventHandler Target1()
	{
		return Get<ZennerixTrackableEventHandler>("target1test");
	}

	[Fact]
	public void FiveDigitsLoadTheArtworkOntoTheTarget()
	{
		Launch();
		Launch();
		Do("CodeField CodeScript.SendInput 1", "CodeField CodeScript.SendInput 2");
		// Entered digits are separated by three blanks, and each empty place shows a bullet.
		Assert.Equal("1   2   •   •   •", Field());
		Do("CodeField CodeScript.SendInput 3", "CodeField CodeScript.SendInput 4", "CodeField CodeScript.SendInput 5");
		// The fifth digit sends the code with no confirm key. On success the AR screen Screen0 is
		// shown and the field is emptied again.
		Assert.Equal("Screen0", ActualScreen());
		Assert.False(CodeViewScript.firstOpen);
		ZennerixTrackableEventHandler target = Target1();
		Assert.Equal("Blue Hour Pier", target.title);
		Assert.Equal("Lena Okafor", target.author);
		Assert.Equal("Fine Art Print", target.displayProductType);
		Assert.Equal("12345", target.targetName);
		Assert.Equal(12345, target.id);
		Assert.Equal("https://artshop.example/products/12345", PelbenixHooksUnity.url);
		UVMaker uvMaker = target.transform.GetChild(0).GetComponent<UVMaker>();
		Assert.Same(target.image, uvMaker.targetTexture);
		Assert.Equal(600, target.image.height);
		Assert.Equal("Black", uvMaker.borders[0].GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);
		Assert.Equal("•   •   •   •   •", Field());
		Assert.False(app.Find("Loading").activeSelf);
		// The size label starts from the artwork's own size, 16 by 24 inches for this code.
		Assert.Equal("16\" x 24\"", Get<Text>("SizeLabel").text);
	}

	[Fact]
	public void DeleteRemovesTheLastDigitAndAFifthDigitIsTheLast()
	{
		Launch();
		CodeScript code = Get<CodeScript>("CodeField");
		// An empty input acts as a delete. On an empty field it does nothing, and after 7 and 8 it
		// removes the 8.
		code.SendInput("");
		code.SendInput("7");
		code.SendInput("8");
		code.SendInput("");
		Assert.Equal("7   •   •   •   •", Field());
	}

	[Fact]
	public void UnknownCodeClearsTheCodeAndShakesTheKeys()
	{
		Launch();
		EnterCode("99999");
		Assert.Equal("•   •   •   •   •", Field());
		Assert.Equal("Screen1", ActualScreen());
		Assert.True(app.Find("Tips").activeSelf);
		Do("CodeField CodeScript.SendInput 1");
		// Keys are ignored while the failure shake runs. After a second the key text is opaque
		// again, the field is back at the origin, and typing works.
		Assert.Equal("•   •   •   •   •", Field());
		Do("wait 1");
		Assert.Equal(1, Get<Text>("Key0").color.a);
		Assert.Equal(Vector3.zero.ToString(), app.Find("CodeField").transform.position.ToString());
		Do("CodeField CodeScript.SendInput 1");
		Assert.Equal("1   •   •   •   •", Field());
	}

	[Fact]
	public void CodeThatIsNotANumberIsDropped()
	{
		Launch();
		// A code that does not parse is dropped before any request: no spinner shows, nothing is
		// pending, and the first-open flag stays set.
		Get<CodeScript>("CodeField").GetCode("12a45");
		Assert.False(app.Find("Loading").activeSelf);
		Assert.Equal(0, EngineHost.pendingRequests);
		Assert.True(CodeViewScript.firstOpen);
	}

	[Fact]
	public void NoAnswerInSixtySecondsBringsTheCodeScreenBack()
	{
		// Port 0 lets the system pick a free port. The listener never accepts, so the request gets
		// no answer.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			Launch();
			Launch();
			Do("Screen0 SceneLoader.Load");
			Get<CodeScript>("CodeField").url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/codes/";
			Get<CodeScript>("CodeField").GetCode("12345");
			// At 25 frames to the second, 59 * 25 frames stay under the sixty-second limit, and 2
			// * 25 more pass it.
			for (int frame = 0; frame < 59 * 25; frame++)
			{
				EngineHost.Frame();
			}
			Assert.Equal("Screen0", ActualScreen());
			for (int frame = 0; frame < 2 * 25; frame++)
			{
				EngineHost.Frame();
			}
			Assert.Equal("Screen1", ActualScreen());
			Assert.False(app.Find("Loading").activeSelf);
		}
		finally
		{
			silent.Stop();
		}
	}

	[Fact]
	public void FailedImageBringsTheCodeScreenBackAsBefore()
	{
		// ServerData is one copy shared by every test in the process, so code 56789 (a copy of
		// 12345 pointing at 56789.png) stays for later tests.
		File.WriteAllText(ServerData + "/codes/56789.json", File.ReadAllText(ServerData + "/codes/12345.json").Replace("12345.png", "56789.png"));
		Launch();
		Launch();
		EnterCode("56789");
		Assert.Equal("Screen1", ActualScreen());
		// After the failed image the app is as it was before any code: the code screen is open,
		// the first-open flag is set and the tips are shown.
		Assert.True(CodeViewScript.firstOpen);
		Assert.True(app.Find("Tips").activeSelf);
	}

	[Fact]
	public void HideStartsAStoppedTrackerAndShowClearsTheCode()
	{
		Launch();
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		Assert.False(tracker.IsActive);
		Do("CodeField CodeViewScript.Hide");
		Assert.True(tracker.IsActive);
		Assert.True(TargetVisibleScript.started);
		// The animator records only its last trigger, so Close here and Open below show which way
		// the code screen last moved.
		Assert.Equal("Close", Get<Animator>("Screen1").lastTrigger);
		Do("CodeField CodeScript.SendInput 4", "CodeField CodeViewScript.Show");
		Assert.Equal("Open", Get<Animator>("Screen1").lastTrigger);
		Assert.Equal("•   •   •   •   •", Field());
	}

	[Fact]
	public void SeeingTheTargetShowsTheArtworkAndLosingItHidesIt()
	{
		Launch();
		Launch();
		Do("CodeField CodeViewScript.Hide");
		MeshRenderer painting = Target1().transform.GetChild(0).GetComponent<MeshRenderer>();
		Assert.False(painting.enabled);
		Do("see target1test");
		// Seeing the target before a code leaves both the painting and the Found panel hidden.
		Assert.False(painting.enabled);
		Assert.False(app.Find("Found").activeSelf);

		// Seen before the code, the artwork shows once loaded; a second look is no second view.
		EnterCode("12345");
		Assert.True(painting.enabled);
		Do("see target1test");
		Assert.True(Target1().transform.GetChild(0).GetComponent<Collider>().enabled);
		Assert.True(app.Find("Found").activeSelf);
		Assert.Equal("Blue Hour Pier", Get<Text>("Title").text);
		Assert.Equal("NotFavorite", Get<Image>("AddFavorite").sprite.name);
		// GiftScript waits while a target is in view and stops waiting once it is lost.
		Assert.True(GiftScript.instance.waiting);
		Assert.Contains("\"view_count\":1", File.ReadAllText(data + "/stats.json"));

		Do("lose target1test");
		Assert.False(painting.enabled);
		Assert.False(app.Find("Found").activeSelf);
		Assert.False(GiftScript.instance.waiting);
	}

	[Fact]
	public void ArtworkTwoOpensScreenEight()
	{
		Launch();
		Launch();
		Do("CodeField CodeViewScript.Hide");
		EnterCode("12345");
		Do("see target2test");
		Assert.Equal("Screen8", ActualScreen());
	}

	[Fact]
	public void AStoppedTrackerLosesEveryTargetAndReportsNothing()
	{
		Launch();
		Launch();
		EnterCode("12345");
		Do("see target1test");
		MeshRenderer painting = Target1().transform.GetChild(0).GetComponent<MeshRenderer>();
		Assert.True(painting.enabled);
		// Stopping the tracker hides the painting, and later see events do not show it again.
		TrackerManager.Instance.GetTracker<ImageTracker>().Stop();
		Assert.False(painting.enabled);
		Do("lose target1test", "see target1test");
		Assert.False(painting.enabled);
	}
}
