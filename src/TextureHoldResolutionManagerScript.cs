/*
 * Picks the Button's pressed sprite from five tiers by the shorter screen side. For example, a
 * 720x1280 screen gives 720, which falls in the 900 tier and selects px750_2x.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureHoldResolutionManagerScript : MonoBehaviour {

  public Sprite px375_1x;
  public Sprite px540_hdpi;
  public Sprite px750_2x;
  public Sprite px1500_3x;
  public Sprite px2250_4x;
  void Awake () {
    Button b = gameObject.GetComponent<Button>();
    SpriteState state = b.spriteState;
    int min = Mathf.Min(Screen.width, Screen.height);
    if(min <= 375){
      state.pressedSprite = px375_1x;
    } else if(min <= 640) {
      state.pressedSprite = px540_hdpi;
    } else if(min <= 900){
      state.pressedSprite = px750_2x;
    } else if(min <= 1700){
      state.pressedSprite = px1500_3x;
    } else {
      state.pressedSprite = px2250_4x;
    }
    // SpriteState is a struct copy, so it must be written back. If the chosen sprite is
    // unassigned, the button keeps its current state.
    if(state.pressedSprite == null){return;}
    b.spriteState = state;
  }
}
