/*
 * Concrete form of the abstract webcam base; requires a Camera.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{   
}
