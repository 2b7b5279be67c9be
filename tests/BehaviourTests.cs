/*
 * Exercises the UI toggle and the small AR scene behaviours by building objects by hand and
 * stepping the engine with EngineHost.Frame so their start-up code runs. Each test then checks the
 * components, materials and children left behind. The wireframe test swaps the handler on a scene
 * target and drives the trackable's status directly, not through the see and lose commands.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 18 and 21: hiding the UI, and the AR scene behaviours.</summary>
public class BehaviourTests : AppTest
{
	[Fact]
	public void ToggleHidesTheChosenElementsOnceEnabled()
	{
		Launch();
		// The second launch runs on the data folder the first one left behind.
		Launch();
		Do("CodeField CodeViewScript.Hide");
		EnterCode("12345");
		// While the feature is off, Toggle leaves Help showing.
		Do("ToggleUI ToggleUIScript.Toggle");
		Assert.True(app.Find("Help").activeSelf);
		// Once the feature is enabled, Toggle hides Help and Logo but leaves NewCode, and a second
		// Toggle brings them back.
		Do("ToggleUI ToggleUIScript.SetFeatureEnabled true", "ToggleUI ToggleUIScript.Toggle");
		Assert.False(app.Find("Help").activeSelf);
		Assert.False(app.Find("Logo").activeSelf);
		Assert.True(app.Find("NewCode").activeSelf);
		Do("ToggleUI ToggleUIScript.Toggle");
		Assert.True(app.Find("Help").activeSelf);
		Assert.True(app.Find("Logo").activeSelf);
		// InfoButton is expected to stay hidden when the UI is shown again after the feature was
		// turned off while hidden.
		Do("ToggleUI ToggleUIScript.SetUIVisible false", "ToggleUI ToggleUIScript.SetFeatureEnabled false", "ToggleUI ToggleUIScript.SetUIVisible true");
		Assert.False(app.Find("InfoButton").activeSelf);
	}

	static GameObject Plane(string name, params Material[] materials)
	{
		// Gives each plane a MeshFilter and a MeshRenderer with one material slot per material
		// passed, so the TurnOff planes have no slots.
		var plane = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		plane.GetComponent<MeshRenderer>().sharedMaterials = materials;
		return plane;
	}

	[Fact]
	public void MaskOutAndTurnOffBehaviours()
	{
		Launch();
		var mask = new Material("Mask");
		GameObject one = Plane("One", new Material("A"));
		one.AddComponent<MaskOutBehaviour>().maskMaterial = mask;
		GameObject two = Plane("Two", new Material("A"), new Material("B"));
		two.AddComponent<MaskOutBehaviour>().maskMaterial = mask;
		GameObject turnOff = Plane("TurnOff");
		turnOff.AddComponent<TurnOffBehaviour>();
		GameObject word = Plane("Word");
		new GameObject("Text").transform.SetParent(word.transform);
		word.AddComponent<TurnOffWordBehaviour>();
		// One frame lets the new behaviours run. MaskOut fills every slot with the mask, TurnOff
		// strips both renderer and filter, and TurnOffWord strips only the renderer and the child.
		EngineHost.Frame();
		Assert.Same(mask, one.GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(new[] { mask, mask }, two.GetComponent<Renderer>().sharedMaterials);
		Assert.Null(turnOff.GetComponent<MeshRenderer>());
		Assert.Null(turnOff.GetComponent<MeshFilter>());
		Assert.Null(word.GetComponent<MeshRenderer>());
		Assert.NotNull(word.GetComponent<MeshFilter>());
		Assert.Equal(0, word.transform.childCount);
	}

	[Fact]
	public void ImageTargetInstantiatesItsContentAndTheArCameraHasACamera()
	{
		Launch();
		Assert.NotNull(app.Find("ARCamera").GetComponent<Camera>());
		Assert.NotNull(app.Find("ARCamera").GetComponent<QCARBehaviour>());
		GameObject content = EngineHost.Prefab(new GameObject("Content"));
		content.transform.position = new Vector3(1, 2, 3);
		var target = new GameObject("Target");
		target.transform.position = new Vector3(10, 0, 0);
		target.AddComponent<ZennerixImageTarget>().contentPrefab = content;
		EngineHost.Frame();
		Transform copy = target.transform.GetChild(0);
		Assert.Equal("Content(Clone)", copy.name);
		// The clone keeps the prefab's world position: (1, 2, 3) minus the target's (10, 0, 0)
		// gives local (-9, 2, 3). The vectors are compared as strings.
		Assert.Equal(new Vector3(-9, 2, 3).ToString(), copy.localPosition.ToString());
	}

	[Fact]
	public void WireframeHandlerShowsOnlyWhileDetectedOrTracked()
	{
		Launch();
		Do("CodeField CodeViewScript.Hide");
		GameObject target = app.Find("target2test");
		// The scene's own handler is removed so that only the wireframe handler reacts to the
		// status changes below.
		Object.Destroy(target.GetComponent<ZennerixTrackableEventHandler>());
		target.AddComponent<WireframeTrackableEventHandler>();
		var wire = new GameObject("Wire");
		wire.transform.SetParent(target.transform);
		WireframeBehaviour wireframe = wire.AddComponent<WireframeBehaviour>();
		wireframe.enabled = false;
		EngineHost.Frame();
		TrackableBehaviour trackable = target.GetComponent<TrackableBehaviour>();
		trackable.OnTrackerUpdate(TrackableBehaviour.Status.DETECTED);
		Assert.True(wireframe.enabled);
		Assert.True(target.transform.GetChild(0).GetComponent<Collider>().enabled);
		// EXTENDED_TRACKED counts as lost for this handler: the wireframe and the painting's
		// renderer go off, and the loss is printed.
		trackable.OnTrackerUpdate(TrackableBehaviour.Status.EXTENDED_TRACKED);
		Assert.False(wireframe.enabled);
		Assert.False(target.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
		Assert.True(Printed("Trackable target2test lost"));
	}
}
