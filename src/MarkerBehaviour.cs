/*
 * Concrete, attachable form of the abstract marker base; adds nothing.
 */
using UnityEngine;

public class MarkerBehaviour : MarkerAbstractBehaviour
{    
}
