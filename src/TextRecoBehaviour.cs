/*
 * Concrete, attachable form of the abstract text recognition base; adds nothing.
 */
using UnityEngine;

public class TextRecoBehaviour : TextRecoAbstractBehaviour
{    
}
