using UnityEngine;

/// <summary>
/// Animation script.
/// Manage animations state in a static way.
/// </summary>
public class AnimationScript : MonoBehaviour {
	/// <summary>
	/// Animation State.
	/// </summary>
	[System.Serializable]
	public class AnimationDone{
		/// <summary>
		/// The name.
		/// </summary>
		public string name;
		/// <summary>
		/// Whether the targeted animation is finished.
		/// </summary>
		public bool done;
	}
	/// <summary>
	/// The animations states.
	/// </summary>
	public AnimationDone[] AnimationsDone;
	/// <summary>
	/// Same as AnimationsDone but in a static space.
	/// </summary>
	public static AnimationDone[] AnimationsDoneStatic;
	/// <summary>
	/// Awake this gameObject.
	/// </summary>
	void Awake(){
		// The static field refers to this same array, so edits through either are shared; the last
		// AnimationScript to wake supplies the table.
		AnimationsDoneStatic = AnimationsDone;
	}
	/// <summary>
	/// Determines whether the specified animation is done or not.
	/// </summary>
	/// <returns><c>true</c> if the specified animation is done; otherwise, <c>false</c>.</returns>
	/// <param name="name">Animation name.</param>
	public static bool IsAnimationDone(string name){
		for (int i=0; i<AnimationsDoneStatic.Length; i++) {
			if (AnimationsDoneStatic[i].name==name) {
				// The first matching name wins; unknown names report false, the same as
				// unfinished.
				return AnimationsDoneStatic[i].done;
			}
		}
		return false;
	}
	/// <summary>
	/// Sets the animation is done or not.
	/// </summary>
	/// <param name="name">Animation name.</param>
	/// <param name="done">If set to <c>true</c> done.</param>
	public static void SetAnimationDone(string name, bool done){
		// Every entry with this name is updated, and unknown names are ignored.
		for (int i=0; i<AnimationsDoneStatic.Length; i++) {
			if(AnimationsDoneStatic[i].name==name){
				AnimationsDoneStatic[i].done=done;
			}
		}
	}
}
