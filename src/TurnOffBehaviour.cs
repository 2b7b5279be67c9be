using UnityEngine;

public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Awake()
    {
        // Turning off rendering is only necessary if QCAR is being used
        // because otherwise virtual buttons will not be enabled
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // Both renderer and filter go; Destroy takes effect at the end of this frame.
            var meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            var meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }


    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
