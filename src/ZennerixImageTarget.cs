using UnityEngine;

public class ZennerixImageTarget : ImageTargetBehaviour {
	
	public GameObject contentPrefab;
	
	private Transform transformCached;
	
	// Use this for initialization
	void Start () {
		transformCached = transform;
		// Setting parent keeps the instance's world pose, not its local one.
		GameObject content = (GameObject)Instantiate(contentPrefab);
		content.transform.parent = transformCached;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
