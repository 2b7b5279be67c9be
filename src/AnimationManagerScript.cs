/*
 * Opens or closes a set of UI elements. An element with a VisibilityManagerScript gets its
 * statusOpen flag set. Any other element instead gets the "Open" or "Close" trigger on its
 * Animator.
 */
using UnityEngine;

public class AnimationManagerScript : MonoBehaviour {
	public GameObject[] animatedElements;
	// Use this for initialization
	void Start () {
		Check ();
	}
	
	public void Check () {
	
	}
	
	public void Close()
	{
		for (int i=0; i<animatedElements.Length;i++) {
			VisibilityManagerScript vms = animatedElements[i].GetComponent<VisibilityManagerScript>();
			if(vms!=null) {
				vms.statusOpen=false;
			}
			else {
				Animator animator = animatedElements[i].GetComponent<Animator>();
				animator.SetTrigger("Close");
			}
		}
	}
	public void Open()
	{
		for (int i=0; i<animatedElements.Length;i++) {
			VisibilityManagerScript vms = animatedElements[i].GetComponent<VisibilityManagerScript>();
			if(vms!=null) {
				vms.statusOpen=true;
			}
			else {
				Animator animator = animatedElements[i].GetComponent<Animator>();
				animator.SetTrigger("Open");
			}
		}
	}
}
