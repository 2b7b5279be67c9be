/*
 * Concrete, attachable form of the abstract surface base; adds nothing.
 */
using UnityEngine;

public class SurfaceBehaviour : SurfaceAbstractBehaviour
{   
}       
