/*
 * Watches the sibling UIScrollView's drag-finished event and, when the content was pulled past its
 * bounds by at least margin, asks onPull whether to refresh. If onPull agrees, the scroll view is
 * frozen and setKurukuruActive is told to show the indicator for that direction. OnWillRefreshList
 * must then be called to hide it and re-enable scrolling.
 */
using UnityEngine;

public class UIPullToRefresh : MonoBehaviour
{
    [Range(0f, 2000f)]
    [SerializeField]
    float margin = 35f;

    public delegate bool OnPullToRefresh(Direction dir);
    public OnPullToRefresh onPull;

    public enum Direction
    {
        None,
        Forward,
        Back
    }

    UIScrollView mScroll;

    void Awake()
    {
        mScroll = GetComponent<UIScrollView>();
        mScroll.onDragFinished += OnDragFinished;
    }

    void OnDragFinished()
    {
        var b = mScroll.bounds;
        // Content with zero width or height cannot be overscrolled meaningfully, so no refresh is
        // considered.
        if (b.min.x == b.max.x || b.min.y == b.max.y)
        {
            return;
        }

        // The sign of each constraint component tells which edge overshot, e.g. with margin 35 a
        // constraint.x of -40 gives Back, 20 gives nothing.
        var constraint = mScroll.panel.CalculateConstrainOffset(b.min, b.max);
        // Horizontal scrolling takes precedence; vertical is only checked when horizontal movement
        // is off.
        if (mScroll.canMoveHorizontally)
        {
            if (constraint.x <= -margin)
            {
                StartRefreshSequence(Direction.Back);
            }    
            else if (margin <= constraint.x)
            {
                    StartRefreshSequence(Direction.Forward);
            }
        }
        else if(mScroll.canMoveVertically)
        {
            // Vertical signs are the reverse of horizontal: a positive y offset means Back.
            if (margin <= constraint.y)
            {
                StartRefreshSequence(Direction.Back);
            }
            else if (constraint.y <= -margin)
            {
                StartRefreshSequence(Direction.Forward);
            }
        }
    }

    void StartRefreshSequence(Direction d)
    {
        // A null onPull or a false return leaves the scroll view untouched.
        if (onPull != null && onPull(d))
        {
            // Clearing momentum and the spring before disabling the component keeps the content
            // from moving on by itself.
            mScroll.currentMomentum = Vector3.zero;
            mScroll.DisableSpring();
            mScroll.enabled = false;
            if (setKurukuruActive != null)
            {
                setKurukuruActive(true, d);
            }
        }
    }

    public void OnWillRefreshList()
    {
        if (setKurukuruActive != null)
        {
          // The direction passed here is always Forward, whichever direction started the refresh.
          setKurukuruActive(false, Direction.Forward);
        }
        mScroll.enabled = true;
    }

    public delegate void SetKurukuruActive(bool active, Direction dir);
    public SetKurukuruActive setKurukuruActive;
}
