// Stand-ins for the AR plug-in's abstract behaviours that the scripts' *Behaviour.cs files derive
// from. They add nothing of their own but the fields the scripts use.
using UnityEngine;

public abstract class KeepAliveAbstractBehaviour : MonoBehaviour
{
}

public abstract class MarkerAbstractBehaviour : MonoBehaviour
{
}

public abstract class MultiTargetAbstractBehaviour : MonoBehaviour
{
}

public abstract class PropAbstractBehaviour : MonoBehaviour
{
}

public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour
{
}

public abstract class SmartTerrainAbstractBehaviour : MonoBehaviour
{
}

public abstract class SurfaceAbstractBehaviour : MonoBehaviour
{
}

public abstract class TextRecoAbstractBehaviour : MonoBehaviour
{
}

public abstract class TurnOffAbstractBehaviour : MonoBehaviour
{
}

public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour
{
}

public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour
{
}

public abstract class WebCamAbstractBehaviour : MonoBehaviour
{
}

public abstract class WordAbstractBehaviour : MonoBehaviour
{
}

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
	public Material maskMaterial;
}

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
	protected AndroidUnityPlayer mAndroidUnityPlayer;
}
