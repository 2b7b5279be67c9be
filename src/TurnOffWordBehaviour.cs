using UnityEngine;

/// <summary>
/// A custom handler that gets triggered before the tracker is initialized when no Word was loaded yet.
/// </summary>
public class TurnOffWordBehaviour : MonoBehaviour 
{
    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Awake()
    {
        // Turning off rendering is only necessary if QCAR is being used
        // because otherwise virtual buttons will not be enabled
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // Only the renderer is removed here; unlike TurnOffBehaviour, the MeshFilter stays.
            var meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            // hide the child plane that may be there
            // necessary on Android
            var textTransform = transform.FindChild("Text");
            // The Text child is optional, so it is destroyed only when present.
            if (textTransform != null)
            {
                Destroy(textTransform.gameObject);
            }
        }
    }


    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
