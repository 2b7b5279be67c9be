/*
 * Concrete, attachable form of the abstract prop base; adds nothing.
 */
using UnityEngine;

public class PropBehaviour : PropAbstractBehaviour
{ 
}
