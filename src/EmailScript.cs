using UnityEngine;

public class EmailScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void EmailToSupport()
	{
		Application.OpenURL ("mailto:support@artshop.example");
	}
}
