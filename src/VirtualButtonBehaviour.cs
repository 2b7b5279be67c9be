/*
 * Concrete, attachable form of the abstract virtual button base; adds nothing.
 */
using UnityEngine;


public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{   
}
