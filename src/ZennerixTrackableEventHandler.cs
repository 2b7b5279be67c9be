/*
 * Holds the artwork data that CodeScript loads for an image target and reacts to that target's
 * tracking. Once the first code is in, finding the target enables child renderers and colliders
 * and tells TargetVisibleScript. It then fills the shared found panel through SetData, sets the
 * gift waiting flag and records a view with StatsManagerScript. Losing the target reverses the
 * visible parts.
 */
using UnityEngine;
using DG.Tweening;

public class ZennerixTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

	public string	author				 	= string.Empty;
	public string	title 					= string.Empty;
	public string  targetName;
	public string	displayProductType;
	public string 	link;
	public int   imageWidth;
	public int   imageHeight;
	public int	id;
	/// <summary>
	/// Passed to AddView together with id; this class never assigns it.
	/// </summary>
	public int 	targetId;
	public Texture2D image;

	protected TrackableBehaviour mTrackableBehaviour;

	#region UNTIY_MONOBEHAVIOUR_METHODS

	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	//---------------------------------------------------------------------------
	// Implementation of the ITrackableEventHandler function called when the
	// tracking state changes.
	//---------------------------------------------------------------------------
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// Unlike the wireframe handler, extended tracking also counts as found.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	#endregion // UNTIY_MONOBEHAVIOUR_METHODS

	#region PRIVATE_METHODS

	protected void OnTrackingFound()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		// Enable rendering:
		if(CodeViewScript.firstOpen)
			return;
		// Nothing happens while CodeViewScript.firstOpen holds; after that, a target named "2"
		// loads Screen8 instead of showing the artwork.
		if(targetName == "2")
		{
			SceneLoader.loadScene(GameObject.Find("Screen8")); 
			return;
		}
		
		foreach (Renderer component in rendererComponents)
			component.enabled = true;

		// Enable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = true;

		// TargetVisibleScript is told first; its found panel is then filled by SetData before it
		// is activated.
		TargetVisibleScript.TrackerFound();
		GameObject found = TargetVisibleScript.found;
		if(found)
		{
			SetData();
			found.SetActive(true);
		}
		if(GiftScript.instance!=null)
			GiftScript.instance.waiting = true;
		// Runs even when there is no found panel.
		StatsManagerScript.singleton.AddView(targetId, id);//GET ID OF TARGET ON START
	}
	
	/// <summary>
	/// Copies every field into the found panel's InfosTargetScript and calls Initialize, and does
	/// nothing without a panel. CodeScript calls it as soon as new data arrives.
	/// </summary>
	public void SetData(){
		GameObject found = TargetVisibleScript.found;
		if(found)
		{
			InfosTargetScript infosTarget = found.GetComponent<InfosTargetScript>();
			infosTarget.author = author;
			infosTarget.image = image;
			infosTarget.link = link;
			infosTarget.displayProductType = displayProductType;
			infosTarget.targetName = targetName;
			infosTarget.title = title;
			infosTarget.imageHeight = imageHeight;
			infosTarget.imageWidth = imageWidth;
			infosTarget.id = id;
			infosTarget.Initialize();
		}
	}

	//---------------------------------------------------------------------------
	protected void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		// Disable rendering:
		foreach (Renderer component in rendererComponents)
			component.enabled = false;

		// Disable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = false;
		
		// The gift flag and the found panel are cleared along with the visuals.
		if(GiftScript.instance!=null)
			GiftScript.instance.waiting = false;
		TargetVisibleScript.TrackerLost();
		GameObject found = TargetVisibleScript.found;
		if(found)
			found.SetActive(false);
	}


	#endregion // PRIVATE_METHODS
}
