using UnityEngine;

/// <summary>The story screen's background: a drag on it swipes the screen's pages.</summary>
public class LoadingStoryBackground : MonoBehaviour
{
	private void OnDrag(Vector2 delta)
	{
		transform.parent.SendMessage("OnSwipe", delta);
	}
}
