// The engine's part for the app: the scene, built in code from what the scripts expect (the names
// they find, the tags, the inspector fields). Missing art is blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each helper below returns the object it creates, so Build can wire the scripts' fields straight
/// from the results. Every object made through Ui gets a RectTransform.
/// </summary>
public static class HostScene
{
	/// <summary>Builds the scene; the server's URL stands where the scene's inspector names it.</summary>
	public static void Build(string server)
	{
		// The painting prefab is made first so the camera's TargetManager can be given it straight
		// away.
		GameObject painting = BuildPaintingPrefab();

		var camera = new GameObject("ARCamera", typeof(QCARBehaviour));
		camera.tag = "MainCamera";
		TargetManager targetManager = camera.AddComponent<TargetManager>();
		targetManager.paintingPrefab = painting;
		targetManager.targetWidth = 8;
		targetManager.targetHeight = 12;
		camera.AddComponent<StatsManagerScript>().url = server + "/stats";
		camera.AddComponent<MixPanelScript>();

		Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;

		// The screens, each opened and closed through its AnimationManagerScript.
		GameObject screen0 = Ui("Screen0", canvas);
		// Screen0 is built as a plain UI object. It gets its AnimationManagerScript only at the
		// end of Build, after all its elements.
		GameObject screen1 = AnimatedScreen("Screen1", canvas);
		GameObject screen2 = AnimatedScreen("Screen2", canvas);
		GameObject screen3 = AnimatedScreen("Screen3", canvas);
		GameObject screen4 = AnimatedScreen("Screen4", canvas);
		GameObject screen8 = AnimatedScreen("Screen8", canvas);
		GameObject welcome = AnimatedScreen("Welcome", canvas);
		// App.PrintScreen reports whichever object carries this tag, so the code screen is the
		// first screen printed unless a script moves the tag.
		screen1.tag = "ActualScreen";
		// A Loader takes the object it sits on, the screen it loads, and the screen it loads while
		// the first code is pending. The AR loader is kept so that CodeScript and the favourites
		// screen can open Screen0. Screen8 and Welcome also lead there.
		SceneLoader arLoader = Loader(screen0, screen0, screen0);
		Loader(screen1, screen1, screen1);
		Loader(screen8, screen0, screen0);
		Loader(welcome, screen0, screen0);

		// The code screen.
		GameObject codeField = Ui("CodeField", screen1.transform, typeof(InputField));
		CodeScript codeScript = codeField.AddComponent<CodeScript>();
		codeScript.url = server + "/codes/";
		// Key i is stored at index i and shows the digit i, so the array's order matches the
		// digits.
		codeScript.buttons = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			codeScript.buttons[i] = Ui("Key" + i, screen1.transform, typeof(Text)).GetComponent<Text>();
			codeScript.buttons[i].text = "" + i;
		}
		codeScript.delete = Ui("Delete", screen1.transform, typeof(Image)).GetComponent<Image>();
		codeScript.loading = Ui("Loading", screen1.transform);
		codeScript.tips = Ui("Tips", screen1.transform, typeof(Text));
		codeScript.tips.GetComponent<Text>().text = "Enter the five-digit code of an artwork";
		// CodeScript gets two loaders: the AR screen's loader and Screen1's own loader, which was
		// added just above.
		codeScript.sceneLoader = arLoader;
		codeScript.codeSceneLoader = screen1.GetComponent<SceneLoader>();
		codeField.AddComponent<CodeViewScript>();

		// The photo screen.
		GameObject photo = Ui("Photo", screen2.transform, typeof(Image));
		// The photo's Image starts disabled, so "show" reports "no image" until a sprite is set
		// and the Image is enabled.
		photo.GetComponent<Image>().enabled = false;
		GameObject video = Ui("Video", screen2.transform);

		// The fifteen elements, each shown by the state its flags name (taking a photo, viewing
		// one, before the first code, target found, target lost); all but the photo's buttons are
		// on the AR screen.
		Transform ar = screen0.transform;
		// The flags decide each element's states. For example, "FL" shows Capture only when a
		// target is found or lost, so it is hidden while a photo is taken. "TFL" keeps the Logo
		// visible during a photo. "V" limits Share and Close to viewing a photo, on Screen2.
		GameObject found = Element("Found", ar, "F");
		GameObject framer = Element("Framer", ar, "L");
		GameObject help = Element("Help", ar, "L");
		GameObject capture = Element("Capture", ar, "FL", typeof(Image), typeof(Button));
		GameObject logo = Element("Logo", ar, "TFL", typeof(Image));
		GameObject newCode = Element("NewCode", ar, "FL");
		GameObject infoButton = Element("InfoButton", ar, "FL");
		GameObject size = Element("Size", ar, "F");
		GameObject frame = Element("Frame", ar, "F");
		// The Animator asked for here is the one InfosTargetScript later receives as
		// buttonFavorites.
		GameObject favorite = Element("Favorite", ar, "FL", typeof(Animator));
		GameObject share = Element("Share", screen2.transform, "V");
		GameObject close = Element("Close", screen2.transform, "V");
		GameObject firstCodeInfo = Element("FirstCodeInfo", ar, "C");
		GameObject firstCodeFavorite = Element("FirstCodeFavorite", ar, "C");
		GameObject backCode = Element("BackCode", ar, "FL");
		((RectTransform)size.transform).sizeDelta = new Vector2(500, 120);
		((RectTransform)size.transform).anchoredPosition = new Vector2(100, -700);
		((RectTransform)frame.transform).sizeDelta = new Vector2(900, 120);
		((RectTransform)frame.transform).anchoredPosition = new Vector2(300, -850);

		InfosTargetScript infos = found.AddComponent<InfosTargetScript>();
		infos.textTitle = Ui("Title", found.transform, typeof(Text));
		infos.textAuthor = Ui("Author", found.transform, typeof(Text));
		infos.buttonAddToFavorite = Ui("AddFavorite", found.transform, typeof(Image));
		infos.buttonFavorites = favorite.GetComponent<Animator>();
		// The placeholders are named, so "show" prints "NotFavorite" or "Favorite" rather than a
		// size.
		infos.spriteNoFav = Placeholder("NotFavorite", 96, 96);
		infos.spriteFav = Placeholder("Favorite", 96, 96);

		RecordButtonScript record = capture.AddComponent<RecordButtonScript>();
		record.Photo = photo;
		record.Video = video;
		record.Screen0 = screen0;
		record.touchLongTime = 0.5f;
		// Each resolution slot gets a sprite with its own name and size. Show prints the Button's
		// pressed sprite by name, so its output tells which slot was picked.
		TextureHoldResolutionManagerScript pressed = capture.AddComponent<TextureHoldResolutionManagerScript>();
		pressed.px375_1x = Placeholder("CapturePressed@1x", 64, 64);
		pressed.px540_hdpi = Placeholder("CapturePressed@hdpi", 96, 96);
		pressed.px750_2x = Placeholder("CapturePressed@2x", 128, 128);
		pressed.px1500_3x = Placeholder("CapturePressed@3x", 192, 192);
		pressed.px2250_4x = Placeholder("CapturePressed@4x", 256, 256);
		// The Logo's Image is printed by name in the same way, for example "Logo@2x".
		TextureResolutionManagerScript logoSprites = logo.AddComponent<TextureResolutionManagerScript>();
		logoSprites.px375_1x = Placeholder("Logo@1x", 120, 40);
		logoSprites.px540_hdpi = Placeholder("Logo@hdpi", 180, 60);
		logoSprites.px750_2x = Placeholder("Logo@2x", 240, 80);
		logoSprites.px1500_3x = Placeholder("Logo@3x", 360, 120);
		logoSprites.px2250_4x = Placeholder("Logo@4x", 480, 160);

		size.AddComponent<SizeScript>().label = Ui("SizeLabel", size.transform, typeof(Text)).GetComponent<Text>();
		frame.AddComponent<FrameScript>();
		// Both favourite buttons open Screen3 in either case.
		Loader(favorite, screen3, screen3);
		Loader(firstCodeFavorite, screen3, screen3);
		firstCodeFavorite.AddComponent<FavoriteButtonAtLaunchScreenScript>();
		// LibraryButton is made with Ui rather than Element. It therefore has no
		// VisibilityManagerScript, and its visibility follows Screen0 alone. Its own Image also
		// serves as the thumbnail.
		GameObject libraryButton = Ui("LibraryButton", ar, typeof(Image));
		Loader(libraryButton, screen4, screen4);
		libraryButton.AddComponent<PhotoLibraryThumbnailScript>().thumbnail = libraryButton.GetComponent<Image>();

		// The photo screen's scripts.
		PostPhotos post = photo.AddComponent<PostPhotos>();
		post.infosGameObject = found;
		post.screen2 = screen2;
		photo.AddComponent<VideoPlaybackScript>().playButton = Ui("PlayButton", screen2.transform, typeof(Image));
		// The play button starts hidden.
		photo.GetComponent<VideoPlaybackScript>().playButton.SetActive(false);
		VideoRecorderScript recorder = video.AddComponent<VideoRecorderScript>();
		recorder.photo = photo;
		recorder.screen2 = screen2;

		// The favourites screen: a scrolling list whose first child, the header, stays.
		GameObject favoritesList = List("FavoritesList", screen3.transform);
		// The list's header is its first child, so rows are placed after it.
		FavoritesLoaderScript favorites = screen3.AddComponent<FavoritesLoaderScript>();
		favorites.favoritePrefab = BuildFavoritePrefab();
		favorites.transformParent = favoritesList.transform;
		favorites.rectTransformCached = (RectTransform)favoritesList.transform;
		favorites.loader = arLoader;
		favorites.noFavorites = Ui("NoFavorites", screen3.transform, typeof(Text)).GetComponent<Text>();
		favorites.noFavorites.text = "No favourites yet";

		// The photo library.
		GameObject libraryList = List("LibraryList", screen4.transform);
		ThumbnailLoaderScript thumbnails = screen4.AddComponent<ThumbnailLoaderScript>();
		thumbnails.thumbnailPrefab = BuildThumbnailPrefab();
		thumbnails.transformParent = libraryList.transform;

		// The pop-ups and the small buttons.
		GameObject gift = Ui("Gift", canvas);
		// Position (540, 960) is the centre of the 1080 by 1920 screen that App passes to
		// EngineHost.Reset.
		gift.transform.position = new Vector3(540, 960, 0);
		GiftScript giftScript = gift.AddComponent<GiftScript>();
		giftScript.url = server + "/subscribe";
		giftScript.durationWait = 5;
		giftScript.nbMaxPerDay = 2;
		giftScript.positionHidden = new Vector3(0.5f, -0.5f, 0);
		giftScript.inputEmail = Ui("GiftEmail", gift.transform, typeof(InputField)).GetComponent<InputField>();
		giftScript.loading = Ui("GiftLoading", gift.transform);
		// The loading indicator starts hidden.
		giftScript.loading.SetActive(false);
		GameObject rate = Ui("Rate", canvas);
		RateAppScript rateScript = rate.AddComponent<RateAppScript>();
		rateScript.launchCountEnabled = true;
		rateScript.launchCount = 5;
		rateScript.dayCountEnabled = true;
		rateScript.dayCount = 3;
		rateScript.popup = Ui("RatePopup", rate.transform);
		// These three objects were made by Element, so GetComponent finds the
		// VisibilityManagerScript that Element added. An object made with plain Ui would give null
		// here.
		Ui("ToggleUI", canvas).AddComponent<ToggleUIScript>().hideableUIs = new[]
		{
			logo.GetComponent<VisibilityManagerScript>(),
			help.GetComponent<VisibilityManagerScript>(),
			infoButton.GetComponent<VisibilityManagerScript>()
		};
		Ui("Support", canvas).AddComponent<EmailScript>();
		Ui("Crash", canvas).AddComponent<CrashScript>();
		StatusBarScript statusBar = canvas.gameObject.AddComponent<StatusBarScript>();
		statusBar.toMoveItems = new[] { (RectTransform)logo.transform };
		// List returns the content object, so its parent is the viewport. For "FavoritesList" that
		// parent is "FavoritesViewport".
		statusBar.toShrinkItems = new[] { (RectTransform)favoritesList.transform.parent };
		statusBar.toGrowItems = new[] { (RectTransform)screen0.transform };

		// The AR screen's own scripts come last, so its elements start first.
		screen0.AddComponent<VisibilityManagerScript>();
		// All five flags are set, so every branch of RefreshUI yields true for Screen0. Only
		// closing it or hiding it by the user hides it.
		Flags(screen0, "TVCFL");
		// Unlike the AnimatedScreen screens, Screen0 has no Animator. Its manager animates only
		// Screen0 itself.
		OpenedByManager(screen0);
		// TargetVisibleScript receives all fifteen elements by field, plus Welcome as the
		// first-launch screen.
		TargetVisibleScript visible = screen0.AddComponent<TargetVisibleScript>();
		visible.foundGameObject = found;
		visible.framerGameObject = framer;
		visible.helpGameObject = help;
		visible.captureGameObject = capture;
		visible.logoGameObject = logo;
		visible.newCodeGameObject = newCode;
		visible.infoButtonGameObject = infoButton;
		visible.sizeObject = size;
		visible.frameGameObject = frame;
		visible.favoriteGameObject = favorite;
		visible.shareButtonGameObject = share;
		visible.closeButtonGameObject = close;
		visible.firstCodeInfoButtonGameObject = firstCodeInfo;
		visible.firstCodeFavoriteGameObject = firstCodeFavorite;
		visible.backCodeGameObject = backCode;
		visible.firstLaunchScreen = welcome;
	}

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, typeof(RectTransform));
		// Passing false keeps the local placement rather than the world one. This lets the later
		// sizeDelta and anchoredPosition values apply relative to the parent.
		go.transform.SetParent(parent, false);
		foreach (Type type in components)
		{
			// Components are added in the order given, after the RectTransform.
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>A screen with an Animator, opened and closed through its AnimationManagerScript.</summary>
	static GameObject AnimatedScreen(string name, Transform parent)
	{
		GameObject screen = Ui(name, parent, typeof(Animator));
		OpenedByManager(screen);
		return screen;
	}

	static void OpenedByManager(GameObject screen)
	{
		// The manager's animated elements hold only the screen itself.
		screen.AddComponent<AnimationManagerScript>().animatedElements = new[] { screen };
	}

	static SceneLoader Loader(GameObject on, GameObject load, GameObject loadIfFirstCode)
	{
		SceneLoader loader = on.AddComponent<SceneLoader>();
		loader.gameObjectToLoad = load;
		loader.gameObjectToLoadIfFirstCode = loadIfFirstCode;
		return loader;
	}

	/// <summary>
	/// An element of the UI switchboard. Its flags, one letter a state, say when it shows: T taking a
	/// photo, V viewing one, C before the first code, F target found, L target lost.
	/// </summary>
	static GameObject Element(string name, Transform parent, string flags, params Type[] components)
	{
		// The VisibilityManagerScript must be added before Flags runs. Flags looks it up with
		// GetComponent, which would otherwise return null.
		GameObject element = Ui(name, parent, components);
		element.AddComponent<VisibilityManagerScript>();
		Flags(element, flags);
		return element;
	}

	static void Flags(GameObject element, string flags)
	{
		// Each letter is tested with a case-sensitive Contains; order and unknown letters are
		// ignored. For example, "FL" sets visibleWhenFound and visibleWhenLost to true and the
		// other three to false.
		VisibilityManagerScript vms = element.GetComponent<VisibilityManagerScript>();
		vms.visibleWhenTakingPhoto = flags.Contains('T');
		vms.visibleWhenViewingPhoto = flags.Contains('V');
		vms.visibleAtFirstCode = flags.Contains('C');
		vms.visibleWhenFound = flags.Contains('F');
		vms.visibleWhenLost = flags.Contains('L');
	}

	/// <summary>A viewport with a content list stretched over it; the list's first child is its header.</summary>
	static GameObject List(string name, Transform screen)
	{
		// Replace swaps every "List" in the name. "LibraryList" gives "LibraryViewport" here and
		// "LibraryHeader" below.
		GameObject viewport = Ui(name.Replace("List", "Viewport"), screen);
		((RectTransform)viewport.transform).sizeDelta = new Vector2(1080, 1500);
		GameObject list = Ui(name, viewport.transform);
		RectTransform rect = (RectTransform)list.transform;
		// Anchors spanning 0 to 1 with a zero sizeDelta make the list fill its viewport exactly.
		rect.anchorMin = new Vector2(0, 0);
		rect.anchorMax = new Vector2(1, 1);
		rect.sizeDelta = Vector2.zero;
		// The header is created before any row, so it is child 0 of the list.
		Ui(name.Replace("List", "Header"), list.transform, typeof(Text));
		return list;
	}

	static Sprite Placeholder(string name, int width, int height)
	{
		// The sprite covers the whole blank texture, with its pivot at the centre.
		Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		// Without a name, SpriteName would print the size instead, for example "96x96".
		sprite.name = name;
		return sprite;
	}

	static GameObject BuildFavoritePrefab()
	{
		GameObject row = EngineHost.Prefab(new GameObject("FavoriteRow", typeof(RectTransform)));
		FavoriteScript favorite = row.AddComponent<FavoriteScript>();
		// Each field holds a child object of the row, found by the field that names it, not by
		// searching.
		favorite.imageZennerix = Ui("Thumbnail", row.transform, typeof(Image));
		favorite.textTitle = Ui("Title", row.transform, typeof(Text));
		favorite.textAuthor = Ui("Author", row.transform, typeof(Text));
		favorite.textOrigin = Ui("Origin", row.transform, typeof(Text));
		return row;
	}

	static GameObject BuildThumbnailPrefab()
	{
		GameObject thumbnail = EngineHost.Prefab(new GameObject("Thumbnail", typeof(RectTransform), typeof(Image)));
		// The thumbnail's child named "video" carries an Image of its own.
		thumbnail.AddComponent<PhotoDetailScript>().video = Ui("video", thumbnail.transform, typeof(Image));
		return thumbnail;
	}

	/// <summary>
	/// The painting: a 24-vertex box (four vertices a face), its four border strips, four floating
	/// frame strips and back box, the finishes' materials, and the zoom.
	/// </summary>
	static GameObject BuildPaintingPrefab()
	{
		// The painting carries a MeshFilter, a MeshRenderer and a Collider on its root.
		GameObject painting = EngineHost.Prefab(new GameObject("Painting", typeof(MeshFilter), typeof(MeshRenderer), typeof(Collider)));
		var corners = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		var uv = new Vector2[24];
		for (int i = 0; i < 24; i++)
		{
			// Each group of four vertices gets the corners in the order (0,0), (1,0), (0,1),
			// (1,1). So vertex 6 gets (0,1), since 6 % 4 is 2.
			uv[i] = corners[i % 4];
		}
		// The picture face, as the engine's cube mesh lays it out.
		uv[4] = new Vector2(0, 1);
		// Vertex 4 moves from (0,0) to (0,1) and vertex 5 from (1,0) to (1,1).
		uv[5] = new Vector2(1, 1);
		uv[8] = new Vector2(0, 0);
		uv[9] = new Vector2(1, 0);
		// uv and uv1 share the same array.
		var mesh = new Mesh { name = "Box", uv = uv, uv1 = uv };
		painting.GetComponent<MeshFilter>().sharedMesh = mesh;
		// The same Paper material is later handed to the UVMaker as its paper.
		var paper = new Material("Paper");
		painting.GetComponent<MeshRenderer>().sharedMaterial = paper;

		UVMaker uvMaker = painting.AddComponent<UVMaker>();
		uvMaker.borders = new Transform[4];
		uvMaker.floaters = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Borders and floaters are interleaved as children: Border0, Floater0, Border1 and so
			// on, then Back.
			uvMaker.borders[i] = Part("Border" + i, painting.transform);
			uvMaker.floaters[i] = Part("Floater" + i, painting.transform);
		}
		uvMaker.back = Part("Back", painting.transform);
		uvMaker.borderFineArtSize = 2;
		uvMaker.marginFloaterSize = 1;
		uvMaker.floaterSize = 1;
		uvMaker.canvasThickness = 1.5f;
		uvMaker.aluminiumThickness = 0.2f;
		uvMaker.printThickness = 0.1f;
		uvMaker.acrylicThickness = 0.5f;
		uvMaker.white = new Material("White");
		uvMaker.black = new Material("Black");
		uvMaker.paper = paper;
		uvMaker.acrylic = new Material("Acrylic");
		uvMaker.aluminium = new Material("Aluminium");
		uvMaker.acrylicSide = new Material("AcrylicSide");
		uvMaker.aluminiumSide = new Material("AluminiumSide");

		// The zoom sits on the painting prefab, alongside the UVMaker.
		ZoomScript zoom = painting.AddComponent<ZoomScript>();
		zoom.pinchZoomSpeed = 1;
		zoom.scaleDuration = 0.5f;
		return painting;
	}

	static Transform Part(string name, Transform painting)
	{
		// A part gets only a MeshRenderer, with no MeshFilter. Show reports it as drawn in a
		// material or as not drawn.
		var part = new GameObject(name, typeof(MeshRenderer));
		part.transform.SetParent(painting, false);
		return part.transform;
	}
}
