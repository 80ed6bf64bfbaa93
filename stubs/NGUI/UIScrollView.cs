// Stand-in for the UI toolkit's scroll view (NGUI): renders nothing; holds the content box and drag state.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	/// <summary>Called when a drag on the view ends.</summary>
	public OnDragNotification onDragFinished;

	/// <summary>The content's box, in the panel's space.</summary>
	public Bounds bounds;
	public bool canMoveHorizontally;
	public bool canMoveVertically;
	public Vector3 currentMomentum;

	/// <summary>The panel on the same object, whose clip area the content scrolls in.</summary>
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>The snap-back spring is the renderer's part: none runs here.</summary>
	public void DisableSpring()
	{
	}
}
