/*
 * Concrete, attachable form of the abstract word base; adds nothing.
 */
using UnityEngine;

public class WordBehaviour : WordAbstractBehaviour
{    
}
