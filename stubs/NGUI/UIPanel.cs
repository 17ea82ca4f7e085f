// Stand-in for NGUI 2.x (UIPanel, UIDraggablePanel, UIDragPanelContents, UIScrollBar, UISlider): panel and scroll state without drawing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;
    Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    // Clip area: centre x, centre y, width, height.
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

    // Rebuilds the draw calls in NGUI; nothing is drawn here.
    public void Refresh()
    {
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public bool repositionClipping = false;

    UIPanel mPanel;
    bool mStarted = false;
    Vector3 mStartPosition;

    void Awake()
    {
        Remember();
    }

    void Remember()
    {
        if (mStarted) return;
        mStarted = true;
        mPanel = GetComponent<UIPanel>();
        mStartPosition = transform.localPosition;
    }

    void Update()
    {
        if (repositionClipping)
        {
            repositionClipping = false;
            ResetPosition();
        }
    }

    // Scrolls the panel back to where its content started: moves it and shifts the clip area the other way.
    public void ResetPosition()
    {
        Remember();
        Vector3 relative = mStartPosition - transform.localPosition;
        transform.localPosition = mStartPosition;
        if (mPanel != null)
        {
            Vector4 cr = mPanel.clipRange;
            cr.x -= relative.x;
            cr.y -= relative.y;
            mPanel.clipRange = cr;
        }
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}

public class UIScrollBar : MonoBehaviour
{
    public UISprite background;
    public UISprite foreground;

    float mScroll = 0f;

    public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

    public float alpha
    {
        get
        {
            if (foreground != null) return foreground.alpha;
            if (background != null) return background.alpha;
            return 1f;
        }
        set
        {
            if (foreground != null) foreground.alpha = value;
            if (background != null) background.alpha = value;
        }
    }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;

    public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
