/*
 * Copies the UI objects set in the Inspector into static fields in Start, so static methods can
 * reach them without an instance. It also gathers each object's VisibilityManagerScript into a
 * fixed 15-slot array. The static state methods (tracker found or lost, screenshot taking, viewing
 * or quitting) set shared flags and then call RefreshUI on every registered manager. That refresh
 * loop is skipped while started is false. On first launch, Start also points the SceneLoader at
 * firstLaunchScreen and records the launch in PlayerPrefs.
 */
using UnityEngine;
using LitJson;

public class TargetVisibleScript : MonoBehaviour {
  public GameObject foundGameObject;
  public GameObject framerGameObject;
  public GameObject helpGameObject;
  public GameObject captureGameObject;
  public GameObject logoGameObject;
  public GameObject newCodeGameObject;
  public GameObject infoButtonGameObject;
  public GameObject sizeObject;
  public GameObject frameGameObject;
  public GameObject favoriteGameObject;
  public GameObject shareButtonGameObject;
  public GameObject closeButtonGameObject;
  public GameObject firstCodeInfoButtonGameObject;
  public GameObject firstCodeFavoriteGameObject;
  public GameObject backCodeGameObject;
  /// <summary>
  /// Static mirrors of the Inspector fields above, filled in Start and shared by every instance.
  /// </summary>
  public static GameObject found;
  public static GameObject framer;
  public static GameObject help;
  public static GameObject capture;
  public static GameObject logo;
  public static GameObject newCode;
  public static GameObject infoButton;
  public static GameObject size;
  public static GameObject frame;
  public static GameObject favorite;
  public static GameObject shareButton;
  public static GameObject closeButton;
  public static GameObject firstCodeInfoButton;
  public static GameObject firstCodeFavorite;
  public static GameObject backCode;
  /// <summary>
  /// Shared state flags that the static methods change before each refresh.
  /// </summary>
  public static bool started = false;
  public static bool trackerFound = false;
  public static bool takingScreenShot = false;
  public static bool viewingScreenShot = false;
  public GameObject firstLaunchScreen;
  /// <summary>
  /// Slot order matches the assignments in Start, from found at 0 to backCode at 14.
  /// </summary>
  public static VisibilityManagerScript[] visibilityManagers;
  // Use this for initialization
  void Start () {
    found = foundGameObject;
    framer = framerGameObject;
    help = helpGameObject;
    capture = captureGameObject;
    logo = logoGameObject;
    newCode = newCodeGameObject;
    infoButton = infoButtonGameObject;
    size = sizeObject;
    frame = frameGameObject;
    favorite = favoriteGameObject;
    shareButton = shareButtonGameObject;
    closeButton = closeButtonGameObject;
    firstCodeInfoButton = firstCodeInfoButtonGameObject;
    firstCodeFavorite = firstCodeFavoriteGameObject;
    backCode = backCodeGameObject;

    // register visibility managers
    visibilityManagers = new VisibilityManagerScript[15];
    // Each of the 15 objects must carry a VisibilityManagerScript, or its slot stays null.
    visibilityManagers[0]  = found.GetComponent<VisibilityManagerScript>();
    visibilityManagers[1]  = framer.GetComponent<VisibilityManagerScript>();
    visibilityManagers[2]  = help.GetComponent<VisibilityManagerScript>();
    visibilityManagers[3]  = capture.GetComponent<VisibilityManagerScript>();
    visibilityManagers[4]  = logo.GetComponent<VisibilityManagerScript>();
    visibilityManagers[5]  = newCode.GetComponent<VisibilityManagerScript>();
    visibilityManagers[6]  = infoButton.GetComponent<VisibilityManagerScript>();
    visibilityManagers[7]  = size.GetComponent<VisibilityManagerScript>();
    visibilityManagers[8]  = frame.GetComponent<VisibilityManagerScript>();
    visibilityManagers[9]  = favorite.GetComponent<VisibilityManagerScript>();
    visibilityManagers[10] = shareButton.GetComponent<VisibilityManagerScript>();
    visibilityManagers[11] = closeButton.GetComponent<VisibilityManagerScript>();
    visibilityManagers[12] = firstCodeInfoButton.GetComponent<VisibilityManagerScript>();
    visibilityManagers[13] = firstCodeFavorite.GetComponent<VisibilityManagerScript>();
    visibilityManagers[14] = backCode.GetComponent<VisibilityManagerScript>();


    // Only the key's presence counts, not its value, so once it is set below, later launches skip
    // this branch.
    bool hasBeenLaunchedBefore = PlayerPrefs.HasKey("firstLaunch");

    if(!hasBeenLaunchedBefore){
      SceneLoader load = this.GetComponent<SceneLoader>();
      // Both targets point at firstLaunchScreen, so the loader opens it whichever case it picks.
      load.gameObjectToLoadIfFirstCode = firstLaunchScreen;
      load.gameObjectToLoad = firstLaunchScreen;
      PlayerPrefs.SetInt("firstLaunch", 1);
      // Closes this object's own visibility manager as part of the first-launch setup.
      this.GetComponent<VisibilityManagerScript>().Close();
    }
  }

  public void EnableTracker(){
    // Reloads the SceneLoader scene only when no object is tagged MainCamera; otherwise it does
    // nothing.
    if(GameObject.FindGameObjectWithTag("MainCamera") == null){
        Application.LoadLevel("SceneLoader");
      return;
    }
  }

  public static void TrackerFound(){
    trackerFound = true;
    RefreshUI();
  }

  public static void TrackerLost(){
    trackerFound = false;
    RefreshUI();
  }

  public static void TakingScreenShot(){
    takingScreenShot = true;
    RefreshUI();
  }
  /// <summary>
  /// Clears takingScreenShot first, so these methods never leave both screenshot flags set.
  /// </summary>
  public static void ViewingScreenShot(){
    takingScreenShot = false;
    viewingScreenShot = true;
    RefreshUI();
  }

  public static void QuittingScreenShot(){
    viewingScreenShot = false;
    RefreshUI();
  }

  /// <summary>
  /// Changes no flag and only triggers a refresh.
  /// </summary>
  public static void InputFirstCode(){
    RefreshUI();
  }

  /// <summary>
  /// Instance wrappers let UI events bound in the Inspector reach the static methods.
  /// </summary>
  public void instanceQuittingScreenShot(){
    QuittingScreenShot();
  }

  public void Refresh(){
    RefreshUI();
  }

  /// <summary>
  /// Returns without touching the managers until started is true.
  /// </summary>
  private static void RefreshUI(){
    if(!started){
      return;
    }
    for(int i = 0; i < visibilityManagers.Length ; i++){
      visibilityManagers[i].RefreshUI();
    }
  }
}
