/*
 * Concrete camera form of the abstract base; its private constructor supplies an Android player
 * object.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent (typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
    #region PRIVATE_CONSTRUCTORS

    private QCARBehaviour()
    {
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }

    #endregion // PRIVATE_CONSTRUCTORS
}
