/*
 * Narrows its own RectTransform at start so it does not extend past half the screen width, and
 * forwards frame-style choices to the UVMaker on the first child of the image target with a fixed
 * trackable name; each setter does nothing when no such target is registered.
 */
using UnityEngine;

public class FrameScript : MonoBehaviour {

	void  Start () 
	{
		RectTransform rt = GetComponent<RectTransform>();
		// Example: Screen.width 1080, anchored x -40, width 600 gives 640 > 540, so the width
		// becomes 540-40-10 = 490.
		if(rt.sizeDelta.x-rt.anchoredPosition.x > Screen.width/2f)
		{
			rt.sizeDelta = new Vector2(Screen.width/2f+rt.anchoredPosition.x-10, rt.sizeDelta.y);
		}
	}


	public void SetNoFrame()
	{
		UVMaker uvMaker = GetUVMaker();
		if(uvMaker == null)
		{
			return;
		}
			uvMaker.SetNoFrame();
	}
	public void SetBlackFrame()
	{
		UVMaker uvMaker = GetUVMaker();
		if(uvMaker == null)
		{
			return;
		}
		uvMaker.SetBlackFrame();
	}
	public void SetWhiteFrame()
	{
		UVMaker uvMaker = GetUVMaker();
		if(uvMaker == null)
		{
			return;
		}
		uvMaker.SetWhiteFrame();
	}

	private UVMaker GetUVMaker()
	{
		StateManager stateManager = TrackerManager.Instance.GetStateManager();

		foreach(TrackableBehaviour tb in stateManager.GetTrackableBehaviours())
		{
			if(tb is ImageTargetBehaviour)
			{
				ImageTargetBehaviour it = tb as ImageTargetBehaviour;
				if (it.Trackable.Name == "target1test")
				{
					ZennerixTrackableEventHandler trackableEventHandler = it.gameObject.GetComponent<ZennerixTrackableEventHandler>();
					return trackableEventHandler.transform.GetChild(0).GetComponent<UVMaker>();
				}
			}
		}

		return null;
	}
}
