/*
 * Sets the Image's sprite from the same five tiers based on the shorter screen side, then resizes
 * the RectTransform to that sprite's pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureResolutionManagerScript : MonoBehaviour {

  public Sprite px375_1x;
  public Sprite px540_hdpi;
  public Sprite px750_2x;
  public Sprite px1500_3x;
  public Sprite px2250_4x;
  void Awake () {
    // If any one of the five is missing, it logs and leaves the Image untouched.
    if(px375_1x == null || px750_2x == null || px540_hdpi == null || px1500_3x == null || px2250_4x == null){
      Debug.Log("missing texture on gameobject : " + gameObject.name);
      return;
    }
    Image i = gameObject.GetComponent<Image>();
    int min = Mathf.Min(Screen.width, Screen.height);
    if(min <= 375){
      i.sprite = px375_1x;
    } else if(min <= 640) {
      i.sprite = px540_hdpi;
    } else if(min <= 900){
      i.sprite = px750_2x;
    } else if(min <= 1700){
      i.sprite = px1500_3x;
    } else {
      i.sprite = px2250_4x;
    }
    if(i.sprite == null ){return;}
    // For example, a shorter side of 1080 lands in the 1700 tier, so sizeDelta becomes px1500_3x's
    // rect size.
    gameObject.GetComponent<RectTransform>().sizeDelta = i.sprite.rect.size;
  }
}
