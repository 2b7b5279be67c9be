/*
 * Shows a trackable's child renderers, colliders and WireframeBehaviour components while it is
 * detected or tracked, and hides them otherwise. It logs each change with the trackable's name. At
 * start it registers itself with the TrackableBehaviour on the same object.
 */
using UnityEngine;

public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

   private TrackableBehaviour mTrackableBehaviour;

   void Start() {

      mTrackableBehaviour = GetComponent<TrackableBehaviour>();

      // Without a TrackableBehaviour on this object no events arrive, and the children stay as
      // they are.
      if (mTrackableBehaviour) {

         mTrackableBehaviour.RegisterTrackableEventHandler(this);

      }

   }

   public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {

      // Only DETECTED and TRACKED count as found; every other status, extended tracking included,
      // hides the content.
      if (newStatus == TrackableBehaviour.Status.DETECTED ||

         newStatus == TrackableBehaviour.Status.TRACKED) {

         OnTrackingFound();

      }

      else {

         OnTrackingLost();

      }

   }

   private void OnTrackingFound() {

         // Passing true also collects components on inactive children, so those are switched as
         // well.
         Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);

         Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

         WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

         foreach (Renderer component in rendererComponents) {

             component.enabled = true;

         }

         foreach (Collider component in colliderComponents) {

             component.enabled = true;

         }

         foreach (WireframeBehaviour component in wireframeComponents) {

             component.enabled = true;

         }

         Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

   }

   /// <summary>
   /// The mirror of OnTrackingFound, with all three kinds disabled.
   /// </summary>
   private void OnTrackingLost() {

         Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);

         Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

         WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

      foreach (Renderer component in rendererComponents)

      {

         component.enabled = false;

      }

      foreach (Collider component in colliderComponents)

      {

         component.enabled = false;

      }

      foreach (WireframeBehaviour component in wireframeComponents) {

         component.enabled = false;

      }

      Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

 }

}
