/*
 * Controls the code screen "Screen1". Hide closes it and, when the tracker was stopped or no code
 * was entered yet, starts the tracker and the switchboard. Show reopens it with an empty code.
 */
using UnityEngine;

public class CodeViewScript : MonoBehaviour {
	
	public static bool firstOpen;
	
	private GameObject screen1;
	
	// Use this for initialization
	void Start () {
		screen1= GameObject.Find("Screen1"); 
		firstOpen = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Hide(){
		TrackerManager tm = TrackerManager.Instance;
		ImageTracker tracker = tm.GetTracker<ImageTracker>();
		if(tracker!=null && !tracker.IsActive)
		{
			tracker.Start();
			TargetVisibleScript.started= true;
			TargetVisibleScript.InputFirstCode();
		}
		else if(firstOpen == true)
		{
			TargetVisibleScript.started= true;
			TargetVisibleScript.InputFirstCode();
		}
		screen1.GetComponent<Animator>().SetTrigger("Close");
	}
	public void Show()
	{
		screen1.GetComponent<Animator>().SetTrigger("Open");
		CodeScript.instance.ClearCode();
	}
}
