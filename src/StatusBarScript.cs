/*
 * Turns off full-screen mode so the system status bar shows. In the editor only, it moves, shrinks
 * or grows the listed rect transforms by a 30-unit bar height to match that layout.
 */
using UnityEngine;

public class StatusBarScript : MonoBehaviour 
{
	public RectTransform[] toMoveItems;
	public RectTransform[] toShrinkItems;
	public RectTransform[] toGrowItems;

	void Awake()
	{
		Screen.fullScreen = false;

		if (Application.isEditor)
		{
			int statusBarHeight = 30;

			foreach(RectTransform item in toMoveItems)
			{
				item.anchoredPosition += new Vector2(0, - statusBarHeight);
			}

			foreach(RectTransform item in toShrinkItems)
			{
				item.sizeDelta += new Vector2(0, - statusBarHeight);
				// Shrinking by 30 while moving down 15 shifts each item's centre by half the
				// height change.
				item.anchoredPosition += new Vector2(0, - (statusBarHeight/2));
			}

			foreach(RectTransform item in toGrowItems)
			{
				item.sizeDelta += new Vector2(0, statusBarHeight);
			}

			
		}
	}
}
