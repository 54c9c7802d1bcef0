/*
 * Slides a UI element from a fixed off-screen position back to its laid-out anchored position,
 * which is read once in Awake. The slide replays each time the element is enabled. An element can
 * wait for another SlideInAnimation to finish, which chains entrances into a sequence.
 */
using UnityEngine;

public class SlideInAnimation : MonoBehaviour
{
    public enum SlideFrom
    {
        Left,
        Right,
        Top,
        Buttom
    }

    [SerializeField]
    private SlideFrom slideFrom;

    [SerializeField]
    private SlideInAnimation playWhenThisEnds;
    
    private RectTransform _rectTransform;
    private Vector2 originalPosition;
    private bool endedAnimation;
    /// <summary>
    /// Nothing here sets this to false, so the slide replays on every enable and Update is never
    /// switched off.
    /// </summary>
    private bool actWhenEnabled = true;

    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        originalPosition = _rectTransform.anchoredPosition;
        SetOffset();
    }

    private void OnEnable()
    {
        if (actWhenEnabled)
        {
            SetOffset();
            endedAnimation = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (endedAnimation)
            return;
        if (playWhenThisEnds != null)
            if (!playWhenThisEnds.endedAnimation)
                return;
        // Moves at 4000 units per second of real time, so it still runs while Time.timeScale is 0;
        // from x = -1000 it reaches x = 0 in about 0.25 s.
        _rectTransform.anchoredPosition = Vector2.MoveTowards(_rectTransform.anchoredPosition,
            originalPosition, Time.unscaledDeltaTime * 4000);
        if (Vector2.Distance(GetComponent<RectTransform>().anchoredPosition, originalPosition) < 0.05f)
        {
            _rectTransform.anchoredPosition = originalPosition;
            endedAnimation = true;
        }

        if (endedAnimation)
        {
            if (!actWhenEnabled)
                this.enabled = false;
        }
    }

    void SetOffset()
    {
        switch (slideFrom)
        {
            case SlideFrom.Left:
                // Offsets are absolute positions, not shifts: an element laid out at x = 300 still
                // starts at x = -1000.
                _rectTransform.anchoredPosition = new Vector2(-1000f, originalPosition.y);
                break;
            case SlideFrom.Right:
                _rectTransform.anchoredPosition = new Vector2(1000f, originalPosition.y);
                break;
            case SlideFrom.Top:
                _rectTransform.anchoredPosition = new Vector2(originalPosition.x, 500f);
                break;
            case SlideFrom.Buttom:
                _rectTransform.anchoredPosition = new Vector2(originalPosition.x, -500f);
                break;
        }
    }
}
