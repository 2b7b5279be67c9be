/*
 * Hides or shows the listed UIs by setting their hiddenByUser flag. Nothing changes until
 * SetFeatureEnabled(true) is called, because Start resets the feature to disabled.
 */
using UnityEngine;

public class ToggleUIScript : MonoBehaviour {

  public static ToggleUIScript instance;
  public VisibilityManagerScript[] hideableUIs;
  private bool hidden;
  private bool featureEnabled;
	// Use this for initialization
	void Start () {
    hidden = false;
    instance = this;
    featureEnabled = false;
	}

  /// <summary>
  /// SetUIVisible does not update hidden, so Toggle always flips its own stored state.
  /// </summary>
  public void Toggle(){
    if(!featureEnabled){return;}
    hidden = !hidden;
    SetUIVisible(!hidden);
  }

  public void SetUIVisible(bool visible){
    if(!featureEnabled){return;}
    for(int i = 0; i < hideableUIs.Length; i++){
      hideableUIs[i].hiddenByUser = !visible;
    }
  }

  public void SetFeatureEnabled(bool enabled){
    featureEnabled = enabled;
  }

}
