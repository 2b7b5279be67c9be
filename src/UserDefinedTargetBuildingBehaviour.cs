/*
 * Concrete, attachable form of the abstract target-building base; adds nothing.
 */
using UnityEngine;

public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{  
}
