using UnityEngine;

/// <summary>
/// A custom handler for rendering the camera image
/// </summary>
[RequireComponent (typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{    
}
