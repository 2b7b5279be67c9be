/*
 * Concrete, attachable form of the abstract multi-target base; adds nothing.
 */
using UnityEngine;

public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{    
}
