/*
 * Switches between screen objects by moving the "ActualScreen" tag. The tagged screen is untagged
 * and closed through its AnimationManagerScript, and the requested screen is tagged and opened.
 * Load picks one of two targets based on CodeViewScript.firstOpen.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public GameObject gameObjectToLoad;
    public GameObject gameObjectToLoadIfFirstCode;

    public Transform futureParent;

    void Awake()
    {

    }

    public static GameObject loadScene(GameObject scene)
    {
        GameObject sceneToUnload = GameObject.FindGameObjectWithTag("ActualScreen");
        if (sceneToUnload != null)
        {
            // Asking for the screen already shown returns without replaying any animation.
            if (sceneToUnload == scene)
            {
                return scene;
            }
            // Untagged first so the next lookup finds only the new screen.
            sceneToUnload.tag = string.Empty;

            AnimationManagerScript exitAnimation = sceneToUnload.GetComponent<AnimationManagerScript>();
            if (exitAnimation != null)
            {
                exitAnimation.Close();
            }
        }

        // A null scene just closes the current screen and leaves none tagged.
        if (scene != null)
        {
            scene.tag = "ActualScreen";

            AnimationManagerScript enterAnimation = scene.GetComponent<AnimationManagerScript>();
            if (enterAnimation != null)
            {
                enterAnimation.Check();
                enterAnimation.Open();
            }
        }

        return scene;
    }

    public void Load()
    {
        if (CodeViewScript.firstOpen)
        {
            loadScene(gameObjectToLoadIfFirstCode);
            return;
        }
        loadScene(gameObjectToLoad);
    }
}
