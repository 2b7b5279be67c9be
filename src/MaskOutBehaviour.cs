using UnityEngine;

public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region UNTIY_MONOBEHAVIOUR_METHODS
    void Start()
    {
        // Without QCAR nothing is changed, so the object keeps its own visible materials.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // The material needs to be attached to the renderer only if QCAR is enabled
            // Otherwise it should remain unused and the original (visible) materials should
            // be rendered instead.
            int numMaterials = GetComponent<Renderer>().materials.Length;

            if (numMaterials == 1)
            {
                // One slot: the shared material is swapped directly.
                GetComponent<Renderer>().sharedMaterial = maskMaterial;
            }
            else
            {
                // One mask entry per existing slot, so every submesh renders with the mask.
                Material[] materials = new Material[numMaterials];
            
                for (int i = 0; i < numMaterials; ++i)
                {
                    materials[i] = maskMaterial;
                }

                GetComponent<Renderer>().sharedMaterials = materials;
            }
        }
    }


    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
