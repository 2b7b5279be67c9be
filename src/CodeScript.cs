/*
 * Drives a five-digit code keypad. Typed digits build a code, and a complete numeric code is
 * requested from url plus the code. A successful JSON reply is saved to disk and its fields are
 * copied onto the handler of the "target1test" image target. A second request then fetches the
 * artwork image, which becomes that target's texture. Both requests share one timeout: Update
 * counts while waiting is set and, after 60 seconds, Error turns editing back on. Each coroutine
 * treats editable already being true as that timeout and drops its result.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;
using DG.Tweening;

public class CodeScript : MonoBehaviour {

	/// <summary>
	/// Set in Start; other scripts reach ClearCode and GetCode through it.
	/// </summary>
	public  static	CodeScript instance ;
	public	string 	url;
	string 	code;
	
	public	Text[]	buttons;
	public  Image	delete;
	
	public	SceneLoader sceneLoader;
	
	public  SceneLoader codeSceneLoader;
	
	public  GameObject loading;
	public	GameObject tips;
	
	/// <summary>
	/// False while a request or the error animation runs, so SendInput ignores keys; the coroutines
	/// read true after their wait as the timeout signal.
	/// </summary>
	private bool editable;
	private	InputField codeInputField; 
	private RectTransform transformCached;
	/// <summary>
	/// Holds CodeViewScript.firstOpen from before the latest code, so a failed image download can
	/// restore it.
	/// </summary>
	private bool lastFirstOpen;
	private bool waiting;
	private float durationWait = 60f; //seconds
	private float currentWaiting;
	// Use this for initialization
	void Start () {
		CodeScript.instance = this;
		codeInputField	=	gameObject.GetComponent<InputField>();
		code			=	string.Empty;
		transformCached = gameObject.GetComponent<RectTransform>();
		DOTween.Init();
		loading.SetActive(false);
		editable = true;
		lastFirstOpen = true;
		
		DrawCode();
	}
	
	/// <summary>
	/// Shows five slots separated by three spaces, with a digit where one is typed and a bullet
	/// otherwise; for code "12" the text is "1   2   •   •   •".
	/// </summary>
	private void DrawCode(){
		string textCode = string.Empty;
		for(int pos = 0 ; pos < 5 ; pos++){
			if(textCode.Length>0){
				textCode+="   ";
			}
			if(pos>=code.Length){
				textCode+="•";
			}else{
				textCode+=code[pos];
			}
			
		}
		codeInputField.text = textCode;
	}
	
	//Key Numeric ou Delete
	public void	SendInput(string character){
		//---block anim
		if(!editable)
			return;
		//---block anim
		//delete
		if(character.Length==0 && code.Length>0)
			code = code.Substring(0,code.Length - 1);
		//5 chararcter
		if(code.Length>=5)
			return;
		//append key
		if(character.Length>0)
			code+=character;
		
		// Reached only below five digits, so a delete always redraws, and a fifth digit is drawn
		// before the request starts.
		DrawCode();
		
		if(code.Length==5)
			GetCode(code);
	}
	
	/// <summary>
	/// A code that int.TryParse cannot read makes no request and leaves editing on; FavoriteScript
	/// also enters here with a stored target name.
	/// </summary>
	public void GetCode(string code){
		int number = 0;
		if(!int.TryParse(code, out number))
			return;
		editable = false;
		loading.SetActive(true);
		tips.SetActive(false);
		StartCoroutine(_GetCode(code));
	}
	
	//Anim
	void	HidingKeys(){
		// Starts a chain run by tween callbacks: keys fade out over 0.5 s, the object shakes 70
		// units sideways for 0.75 s, keys fade back in, then DoneAnim turns editing on. The delete
		// image's tween drives each next step.
		for(int i = 0; i < buttons.Length ; i++){
			buttons[i].DOFade(0f, 0.5f);
		}
		//---block anim
		delete.DOFade(0f, 0.5f).OnComplete(Shaking);
		//---block anim
	}
	
	void	Shaking(){
		transform.DOShakePosition(0.75f, new Vector3(70,0,0), 8, 38 ).OnComplete(ShowingKeys);
	}
	
	void	ShowingKeys(){
		for(int i = 0; i < buttons.Length ; i++){
			buttons[i].DOFade(1f, 0.5f);
		}
		//---block anim
		delete.DOFade(1f, 0.5f).OnComplete(DoneAnim);
	}
	
	void DoneAnim(){
		editable = true;
	}
	
	
	IEnumerator _GetCode(string theCode)
	{
		WWW request = new WWW(url+theCode);
		waiting = true;
		currentWaiting = 0;
		yield return request;
		// Editable is true here only if Error already ran on timeout, so a late reply is ignored.
		if(editable)
			yield break;
		waiting = false;
		if (request.error != null && request.error.Length > 0) 
        { 
			Debug.Log(request.error);
			editable = true;
			loading.SetActive(false);
			tips.SetActive(true);
			// A 404 clears the code and keeps editing locked until the shake chain ends; other
			// errors keep the typed code with editing on.
			if(request.error.Substring(0,3).Equals("404"))
			{
				ClearCode();
				editable = false;
				HidingKeys();
				yield break;
			}
			if(request.error.Substring(0,3).Equals("400"))
			{
				yield break;
			}
			if(request.error.Substring(0,3).Equals("500"))
			{
				yield break;
			}
			yield break;
		}
		// The reply is saved as code.json in persistent storage before it is parsed.
		File.WriteAllText(Application.persistentDataPath + "/code.json", request.text);
		string json = request.text;
		sceneLoader.Load();
		// The previous value is kept so _GetImage can restore it if the image fails.
		lastFirstOpen = CodeViewScript.firstOpen;
		CodeViewScript.firstOpen = false;
		// The first code starts the UI switchboard, as closing the code screen does.
		TargetVisibleScript.started = true;
		TargetVisibleScript.InputFirstCode();
        // MiniJSON yields the top-level object as a dictionary, which LoadCode indexes by key.
        Dictionary<string, object> targetInfos = (Dictionary<string, object>)Json.Deserialize(json);
		LoadCode(targetInfos, theCode);
	}
	
	private void LoadCode(Dictionary<string, object> codeInfos, string theCode){
		//Tracker
		ZoomScript.sizes = (List<object>)codeInfos["Sizes"] ;
		StateManager sManager = TrackerManager.Instance.GetStateManager();

		foreach (TrackableBehaviour tb in sManager.GetTrackableBehaviours()){
			if(tb is ImageTargetBehaviour){
				ImageTargetBehaviour iTB = tb as ImageTargetBehaviour;
				// Only the image target named "target1test" receives the data; other trackables
				// are skipped.
				if(iTB.Trackable.Name=="target1test"){
					//ZennerixTrackableEventHandler
					ZennerixTrackableEventHandler cTEH = iTB.gameObject.GetComponent<ZennerixTrackableEventHandler>();
					//Data
					cTEH.author = (string)codeInfos["ArtistName"];
					cTEH.link = (string)codeInfos["ProductPageUrl"];
					cTEH.displayProductType = (string)codeInfos["DisplayProductType"];
					cTEH.title = (string)codeInfos["Title"];
					// Convert.ToInt32 accepts whichever numeric type the JSON parser produced.
					cTEH.imageHeight = System.Convert.ToInt32(codeInfos["ImageHeight"]);
					cTEH.imageWidth = System.Convert.ToInt32(codeInfos["ImageWidth"]);
					cTEH.targetName = theCode;
					// The id comes from the code itself, e.g. "00042" gives 42.
					cTEH.id = int.Parse(theCode);
					PelbenixHooksUnity.url = cTEH.link;
					//---
					cTEH.SetData();
					//---Load Image simplied size (to optimise the required memory)
					ZoomScript zs = iTB.transform.GetChild(0).gameObject.GetComponent<ZoomScript>();
					if(zs != null){
						zs.Init();
					}
					//---Load Image
					StartCoroutine(_GetImage((string)codeInfos["ImageUrl"], cTEH, (string)codeInfos["ProductType"]));
				}
			}
		}
	}
	
	/// <summary>
	/// The timeout clock for both requests; each request start resets it to zero.
	/// </summary>
	private void Update () {
		//Check timeout
		if(!waiting)
			return;
		
		currentWaiting+=Time.deltaTime;
		if(currentWaiting>durationWait)
		{
			currentWaiting = 0;
			Error();
			waiting = false;
		}
	}
	
	/// <summary>
	/// Besides restoring the keypad, returns to the code scene through codeSceneLoader.
	/// </summary>
	private void Error()
	{
		editable = true;
		loading.SetActive(false);
		tips.SetActive(true);
		codeSceneLoader.Load();
	}
	
	IEnumerator _GetImage(string urlImage, ZennerixTrackableEventHandler zennerixTrackableEventHandler, string type)
	{
		WWW imageRequest = new WWW(urlImage);
		waiting = true;
		currentWaiting = 0;
		yield return imageRequest;
		if(editable)
			yield break; // Timeout
		waiting = false;
		if (imageRequest.error != null && imageRequest.error.Length > 0) 
        { 
			// On failure the code scene reloads and firstOpen goes back to its value from before
			// the code, undoing _GetCode's change.
			editable = true;
			loading.SetActive(false);
			tips.SetActive(true);
			codeSceneLoader.Load();
			CodeViewScript.firstOpen = lastFirstOpen;
			TargetVisibleScript.InputFirstCode();
			yield break;
		}
        var imageBytes = imageRequest.bytes;
		File.WriteAllBytes(Application.persistentDataPath + "/code.img", imageBytes);
		// LoadImage replaces this size with the image's own dimensions.
		Texture2D tex = new Texture2D(zennerixTrackableEventHandler.imageWidth, zennerixTrackableEventHandler.imageHeight, TextureFormat.RGBA32, false);
		tex.LoadImage(imageBytes);
		zennerixTrackableEventHandler.image = tex;
		UVMaker uvMaker = zennerixTrackableEventHandler.transform.GetChild(0).GetComponent<UVMaker>();
		// The previous texture is destroyed before the new one is assigned, so its memory is
		// released.
		if(uvMaker.targetTexture!=null){
			Object.Destroy(uvMaker.targetTexture);
			System.GC.Collect();
			System.GC.Collect();
			System.GC.Collect();
			System.GC.Collect();
			System.GC.Collect();
			System.GC.Collect();
		}
		uvMaker.targetTexture = tex;
		// Any product type other than these four gets no Init call.
		switch(type){
		case "Print":
			uvMaker.InitPrint();
			uvMaker.SetBlackFrame();
			break;
		case "Aluminum":
			uvMaker.InitAluminium();
			break;
		case "Canvas":
			uvMaker.InitCanvas();
			// Nothing
			break;
		case "Acrylic":
			uvMaker.InitAcrylic();
			break;
		}
		editable = true;
		loading.SetActive(false);
		tips.SetActive(true);
		//reset tracker
		TrackerManager tm = TrackerManager.Instance;
		ImageTracker tracker = tm.GetTracker<ImageTracker>();
		tracker.Stop();
		tracker.Start();
		ClearCode();
		lastFirstOpen = false;
	}
	
	/// <summary>
	/// Empties the typed digits and redraws five bullets; CodeViewScript.Show calls it when the
	/// code screen reopens.
	/// </summary>
	public void ClearCode(){
		code = string.Empty;
		DrawCode();
	}
}
