/*
 * Concrete, attachable form of the abstract smart terrain base; adds nothing.
 */
using UnityEngine;

public class SmartTerrainBehaviour : SmartTerrainAbstractBehaviour
{   
}
