using UnityEngine;

/// <summary>
/// Shows or hides its UI element by the state that TargetVisibleScript holds: one flag per state
/// says whether the element shows then. A closed element, or one hidden by the user, never shows.
/// </summary>
public class VisibilityManagerScript : MonoBehaviour {

	public bool visibleWhenTakingPhoto;
	public bool visibleWhenViewingPhoto;
	public bool visibleAtFirstCode;
	public bool visibleWhenFound;
	public bool visibleWhenLost;

	private bool _statusOpen = true;
	private bool _hiddenByUser;

	// Callers set these two without a refresh, so each applies at once.
	public bool statusOpen {
		get {
			return _statusOpen;
		}
		set {
			_statusOpen = value;
			RefreshUI();
		}
	}

	public bool hiddenByUser {
		get {
			return _hiddenByUser;
		}
		set {
			_hiddenByUser = value;
			RefreshUI();
		}
	}

	public void Close(){
		statusOpen = false;
	}

	/// <summary>
	/// The first state that holds decides: taking a photo, viewing a photo, before the first code,
	/// target found, target lost.
	/// </summary>
	public void RefreshUI(){
		bool visible;
		if(!_statusOpen || _hiddenByUser)
			visible = false;
		else if(TargetVisibleScript.takingScreenShot)
			visible = visibleWhenTakingPhoto;
		else if(TargetVisibleScript.viewingScreenShot)
			visible = visibleWhenViewingPhoto;
		else if(CodeViewScript.firstOpen)
			visible = visibleAtFirstCode;
		else if(TargetVisibleScript.trackerFound)
			visible = visibleWhenFound;
		else
			visible = visibleWhenLost;
		gameObject.SetActive(visible);
	}
}
