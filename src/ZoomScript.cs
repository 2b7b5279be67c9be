/*
 * Maps a two-finger pinch and step calls onto a sorted list of offered sizes, and sets
 * UVMaker.scale to the shown height over targetHeight. Init must run first, after the static sizes
 * list is filled; it copies the sizes and sorts them by height. While two fingers are down, Update
 * follows the pinch freely within the offered height range. Once they lift, it eases the height to
 * the nearest offered size. SetBigger and SetSmaller start the same ease one size up or down,
 * sharing moving, time, beforeScaleSize and smoothToHeight with Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZoomScript : MonoBehaviour
{
   public static float targetWidth = 0;
   public static float targetHeight;
  
   /// <summary>
   /// Filled from outside before Init. Each entry must be a dictionary whose Width and Height
   /// convert to int, and the first entry gives the starting size.
   /// </summary>
   public static List<object> sizes;
   public static Dictionary<string, object> actualSize;
   /// <summary>
   /// Copy of sizes sorted by height ascending; every lookup compares heights only, and widths
   /// serve just the label.
   /// </summary>
   public int[][] _sizes;
   /// <summary>
   /// Current width and height. Only the height feeds the scale, and easing moves the height alone,
   /// leaving the width from the last pinch.
   /// </summary>
   public int[] _actualSize;

   /// <summary>
   /// Size at the moment a pinch began or an ease started; the pinch multiplies it and the ease
   /// starts from its height.
   /// </summary>
   public int[] beforeScaleSize;
   float ratio = 0;
   bool moving = false;
   /// <summary>
   /// Target height of the ease, always an offered height once chosen; SetBigger and SetSmaller
   /// look it up in _sizes.
   /// </summary>
   int smoothToHeight = 0;
   /// <summary>
   /// Seconds into the ease. It is reset to zero at start and finish, so it is zero whenever moving
   /// is false.
   /// </summary>
   float time = 0;
   public float pinchZoomSpeed = float.MinValue;
   public float scaleDuration = float.MinValue;
   UVMaker uvMaker;

   float prevTouchDeltaMag;
   bool inited;
   void Awake(){
      uvMaker = gameObject.GetComponent<UVMaker>();
      beforeScaleSize = new int[2];
      _actualSize = new int[2];

      inited = false;
   }
   
   public void Init(){
      
      // An empty or unset list leaves inited false, so Update does nothing.
      if(sizes != null && sizes.Count > 0){
         inited = true;

         actualSize = ((Dictionary<string,object>)sizes[0]);
         int width = System.Convert.ToInt32(actualSize["Width"]);
         int height = System.Convert.ToInt32(actualSize["Height"]);
         _actualSize[0] = width;
         _actualSize[1] = height;
         // The size steps of SetBigger and SetSmaller start from the size shown.
         smoothToHeight = height;


         // targetHeight is a float, so this divides as floats: height 20 over targetHeight 10
         // gives scale 2.
         ratio = height / ZoomScript.targetHeight;
         uvMaker.scale = ratio;

         _sizes = new int[sizes.Count][];

         for(int i = 0; i < sizes.Count; i++){
            _sizes[i] = new int[2];
            _sizes[i][0] = System.Convert.ToInt32(((Dictionary<string,object>)sizes[i])["Width"]);
            _sizes[i][1] = System.Convert.ToInt32(((Dictionary<string,object>)sizes[i])["Height"]);
         }

          // Insertion sort by height that keeps equal heights in order, because only strictly
          // taller entries shift. For example, heights 30, 10, 20 become 10, 20, 30.
          for (int i = 1; i < sizes.Count; i++)
          {
              int[] temp = _sizes[i];
              int j;
              for (j = i - 1; j >= 0 && _sizes[j][1] > temp[1]; j--)
              _sizes[j + 1] = _sizes[j];
              _sizes[j + 1] = temp;
          }

         SizeScript.instance.label.text = _actualSize[0] / 1.0f + "\" x " + _actualSize[1] / 1.0f + "\"";
      }
   }
   void Update(){
      if(!inited)return;
          
      // While an ease runs, a pinch is ignored until the ease ends.
      if (!moving && Input.touchCount == 2)
      {
          Touch touchZero = Input.GetTouch(0);
          Touch touchOne = Input.GetTouch(1);

          if (touchOne.phase == TouchPhase.Canceled || touchZero.phase == TouchPhase.Ended)
          {
              return;
          }
          // A new finger resets the base to the current size and the scaled squared finger
          // distance, so the zoom is relative to where the pinch started.
          if (touchOne.phase == TouchPhase.Began || touchZero.phase == TouchPhase.Began)
          {

               beforeScaleSize[0]= _actualSize[0];
               beforeScaleSize[1]= _actualSize[1];

              prevTouchDeltaMag = (touchZero.position - touchOne.position).sqrMagnitude * pinchZoomSpeed;
          }

          float touchDeltaMag = (touchZero.position - touchOne.position).sqrMagnitude * pinchZoomSpeed;
          // Squared distances make the factor grow with the square of the spread: fingers twice as
          // far apart give 4, so base 10 x 20 becomes 40 x 80.
          float deltaMagnitudeDiff = touchDeltaMag / prevTouchDeltaMag;

          _actualSize[0] = (int)(beforeScaleSize[0] * deltaMagnitudeDiff);
          _actualSize[1] = (int)(beforeScaleSize[1] * deltaMagnitudeDiff);

          int dw = int.MinValue;
          int up = int.MaxValue;
          int up_i = -1;
          int dw_i = -1;

          for (int i = 0; i < _sizes.Length; i++)
          {
              if (_sizes[i][1] <= _actualSize[1] && _sizes[i][1] >= dw)
              {
                  dw = _sizes[i][1];
                  dw_i = i;
              }
              if(_sizes[i][1] >= _actualSize[1] &&_sizes[i][1]<= up)
              {
                  up = _sizes[i][1];
                  up_i = i;
              }
          }
          // Past the largest offered height the height is clamped to it, and below the smallest it
          // is clamped to that one; the width is not clamped.
          if (up_i == -1)
          {
              _actualSize[1] = dw;
          }
          if (dw_i == -1)
          {
              _actualSize[1] = up;
          }

          
          
          ratio = _actualSize[1]/ZoomScript.targetHeight;
          uvMaker.scale = ratio;
          return;
      }


      if(!moving){


         // A height already on an offered size needs no easing, so the method stops here, with
         // that size chosen and shown, as after an eased snap.
         bool exist = false;

         for(int i = 0; i < _sizes.Length; i++){
            if(_actualSize[1] == _sizes[i][1]){
               exist = true; 
               if(smoothToHeight != _sizes[i][1]){
                  smoothToHeight = _sizes[i][1];
                  SizeScript.instance.label.text = _sizes[i][0] / 1.0f + "\" x " + _sizes[i][1] / 1.0f + "\"";
               }
            }
         }
         if(exist)return;
         
         // Nearest offered heights strictly below and strictly above are sought, and the ease
         // begins in this same frame.
         moving = true;
         time = 0;
         beforeScaleSize[0]= _actualSize[0];
         beforeScaleSize[1]= _actualSize[1];
          int dw = int.MinValue;
          int up = int.MaxValue;
         int up_i =-1;
         int dw_i =-1;
         
          for (int i = 0; i < _sizes.Length; i++)
          {
              if (_sizes[i][1] < _actualSize[1] && _sizes[i][1] > dw)
              {
                  dw = _sizes[i][1];
                  dw_i = i;
              }
              if(_sizes[i][1] > _actualSize[1] &&_sizes[i][1]< up)
              {
                  up = _sizes[i][1];
                  up_i = i;
              }
             
          }


         // Ties go down: with offered heights 20 and 30, height 26 snaps to 30 and height 25 snaps
         // to 20.
         if(Math.Abs((_actualSize[1]-dw)) > Math.Abs((up-_actualSize[1])) ){
            smoothToHeight = up;
            SizeScript.instance.label.text = _sizes[up_i][0] / 1.0f + "\" x " + _sizes[up_i][1] / 1.0f + "\"";
         }
         else{
            smoothToHeight = dw;
            SizeScript.instance.label.text = _sizes[dw_i][0] / 1.0f + "\" x " + _sizes[dw_i][1] / 1.0f + "\"";
         }
     
      }   
     
      // On finish the height lands exactly on the target, undoing the int truncation of the lerp.
      if(time > scaleDuration){
         time = 0;
         moving = false;
         _actualSize[1] = smoothToHeight;
         
         ratio = smoothToHeight/ZoomScript.targetHeight;
         uvMaker.scale = ratio;
         return;
         
      }
      time += Time.deltaTime;

      float v = time/scaleDuration;
      float h = smootherstep(0,1,v);

      // Casting to int truncates, so mid-ease heights can fall short by up to one.
      _actualSize[1] = (int)Mathf.Lerp(beforeScaleSize[1],smoothToHeight,h);
      
      ratio = _actualSize[1]/ZoomScript.targetHeight;
      uvMaker.scale = ratio;
   }
   /// <summary>
   /// Quintic 6x^5 - 15x^4 + 10x^3, flat at both ends: v 0.25 gives about 0.10, and 0.5 gives 0.5.
   /// </summary>
   float smootherstep(float edge0, float edge1, float x) {
    // Scale, and clamp x to 0..1 range
    x = clamp((x - edge0)/(edge1 - edge0), 0.0f, 1.0f);
    // Evaluate polynomial
    return x*x*x*(x*(x*6 - 15) + 10);
   }
   float clamp(float val,float min,float max){
      return Math.Max(min,Math.Min(max,val));
   }
   /// <summary>
   /// Finds the index of smoothToHeight, the last one if heights repeat. With no match, or at the
   /// largest size, it returns the current label text and starts nothing.
   /// </summary>
   public string SetBigger(){
      
      bool match = false;
      int index = -1;

      for(int i = 0; i < _sizes.Length; i++){

            if(smoothToHeight == _sizes[i][1]){
               match = true;
               index = i;
            }    
         }

         if(!match){
            return SizeScript.instance.label.text;
         }

      if(index >= _sizes.Length -1)
      return SizeScript.instance.label.text;
      

      // time is not reset, so an ease already running keeps its elapsed time toward the new
      // target. The label is not set here, and Update does not set it on arrival because
      // smoothToHeight already matches.
      moving = true;
      index++;
      beforeScaleSize[1] = _actualSize[1];
      smoothToHeight = _sizes[index][1];

      return _sizes[index][0] / 1.0f + "\" x " + _sizes[index][1] / 1.0f + "\"";
   }

   /// <summary>
   /// Mirrors SetBigger one size down; at the smallest size it returns the label text unchanged.
   /// </summary>
   public string SetSmaller(){

      bool match = false;
      int index = -1;

      for(int i = 0; i < _sizes.Length; i++){

            if(smoothToHeight == _sizes[i][1]){
               match = true;
               index = i;
            }    
         }
      
      if(!match){
            return SizeScript.instance.label.text;
         }

      if(index <= 0)
      return SizeScript.instance.label.text;
      
      moving = true;
      index--;
      beforeScaleSize[1] = _actualSize[1];
      smoothToHeight = _sizes[index][1];

      return _sizes[index][0]  / 1.0f+ "\" x " + _sizes[index][1]/ 1.0f + "\"";
   }
}
