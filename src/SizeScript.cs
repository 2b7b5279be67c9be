/*
 * Resizes the recognized painting from UI buttons. SetBigger and SetSmaller look up the ZoomScript
 * under the image target named "target1test" and show the label text it returns. Start also
 * registers the static instance and narrows this panel so it ends before the screen centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class SizeScript : MonoBehaviour 
{
	public static SizeScript instance;

    public UnityEngine.UI.Text label;

    void Start() 
	{
		instance = this;

		RectTransform rect = GetComponent<RectTransform> ();
		// Example: width 600 at x 100 on a 1080 screen passes 540, so the width becomes 540 - 100
		// - 10 = 430.
		if (rect.sizeDelta.x + rect.anchoredPosition.x > Screen.width / 2f) 
		{
			rect.sizeDelta = new Vector2 (Screen.width / 2f - rect.anchoredPosition.x - 10, rect.sizeDelta.y);
		}

	}

    public void SetBigger()
    {
        ZoomScript zoomScript = GetZoomScript();
        if (zoomScript == null)
        {
            return;
        }
        label.text = zoomScript.SetBigger();
    }

    public void SetSmaller()
    {
        ZoomScript zoomScript = GetZoomScript();
        if (zoomScript == null)
        {
            return;
        }
        label.text = zoomScript.SetSmaller();
    }

    private ZoomScript GetZoomScript()
    {
        // Searches all the tracker's behaviours on every call; returns null when no image target
        // has that name or it lacks the handler TargetManager adds.
        StateManager stateManager = TrackerManager.Instance.GetStateManager();
        foreach (TrackableBehaviour tb in stateManager.GetTrackableBehaviours())
        {
            if (tb is ImageTargetBehaviour)
            {
                ImageTargetBehaviour itb = tb as ImageTargetBehaviour;
                if (itb.Trackable.Name == "target1test")
                {
                    ZennerixTrackableEventHandler zennerixTrackableEventHandler = itb.gameObject.GetComponent<ZennerixTrackableEventHandler>();
                    if (zennerixTrackableEventHandler == null)
                    {
                        return null;
                    }
                    return zennerixTrackableEventHandler.transform.GetChild(0).GetComponent<ZoomScript>();
                }
            }
        }

        return null;
    }
}
