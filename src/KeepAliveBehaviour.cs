/*
 * Concrete form of the abstract keep-alive base; requires a QCARBehaviour.
 */
using UnityEngine;

[RequireComponent (typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{
}
