using UnityEngine;

public class CrashScript : MonoBehaviour {
	
	// Use this for initialization
	void Awake()
	{
		#if !UNITY_ANDROID && !UNITY_IPHONE && !UNITY_WP8
		gameObject.SetActive(false);
		#endif
	}
	
	public void Crash(){
		#if UNITY_ANDROID || UNITY_IPHONE || UNITY_WP8
		#warning Crash Script in build
		throw new UnityEngine.UnassignedReferenceException();
		#endif
		#if UNITY_EDITOR
		Debug.Log("[UnassignedReferenceException]");
		#endif
	}
}
