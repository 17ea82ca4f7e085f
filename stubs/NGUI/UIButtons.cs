// Stand-in for NGUI 2.x (UIButtonMessage, UIImageButton, UIButtonScale, UICamera, UICheckbox, UICheckboxControlledObject, UIInput): taps, check boxes and input state.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    // [HideInInspector] here and below: the engine stand-in leaves the field null (no blank object), as NGUI's default needs.
    [HideInInspector]
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    // Private in NGUI; public here because the scripts call it.
    public void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;

        if (includeChildren)
        {
            Transform[] transforms = target.GetComponentsInChildren<Transform>();
            foreach (Transform t in transforms)
            {
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIImageButton : MonoBehaviour
{
    [HideInInspector]
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    // Local addition of the project: when false, isEnabled leaves the collider alone (the button stays tappable).
    public bool releCol = true;

    bool mEnabled = true;

    // Follows the collider, as in NGUI; a button without a collider (or with releCol off) keeps its own flag.
    public bool isEnabled
    {
        get
        {
            Collider col = collider;
            if (!releCol || col == null) return mEnabled;
            return col.enabled;
        }
        set
        {
            Collider col = collider;
            if (releCol && col != null)
            {
                if (col.enabled == value) return;
                col.enabled = value;
            }
            else
            {
                if (mEnabled == value) return;
                mEnabled = value;
            }
            UpdateImage();
        }
    }

    void Awake()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
    }

    void OnEnable()
    {
        UpdateImage();
    }

    void UpdateImage()
    {
        SetSprite(isEnabled ? normalSprite : disabledSprite);
    }

    void OnPress(bool pressed)
    {
        if (pressed) SetSprite(pressedSprite);
        else UpdateImage();
    }

    // Names come from the scene; with none set the sprite keeps what it shows.
    void SetSprite(string spriteName)
    {
        if (target != null && !string.IsNullOrEmpty(spriteName))
        {
            target.spriteName = spriteName;
            target.MakePixelPerfect();
        }
    }
}

// Scales its target on hover and press in NGUI; there is no pointer here.
public class UIButtonScale : MonoBehaviour
{
}

// Sends the touch events to the objects under the pointer in NGUI; the host delivers the taps here.
public class UICamera : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
    public UISprite checkSprite;
    [HideInInspector]
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public bool startsChecked = true;
    [HideInInspector]
    public Transform radioButtonRoot;
    public bool optionCanBeNone = false;

    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    void Awake()
    {
        if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    // Private in NGUI; public here because the scripts call it.
    public void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        }
        else if (mChecked != state)
        {
            // Uncheck the other check boxes of the radio group
            if (radioButtonRoot != null && state)
            {
                UICheckbox[] cbs = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
                foreach (UICheckbox cb in cbs)
                {
                    if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
                }
            }
            mChecked = state;
            if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

// Shows its target while the check box on the same object is checked (hides it when inverse).
public class UICheckboxControlledObject : MonoBehaviour
{
    public GameObject target;
    public bool inverse = false;

    void OnEnable()
    {
        UICheckbox chk = GetComponent<UICheckbox>();
        if (chk != null) OnActivate(chk.isChecked);
    }

    void OnActivate(bool isActive)
    {
        if (enabled && target != null) target.SetActive(inverse ? !isActive : isActive);
    }
}

public class UIInput : MonoBehaviour
{
    [HideInInspector]
    public UILabel label;

    // Private in NGUI; public here because the scripts read and clear it.
    public string mText = "";

    public bool selected;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value;
            if (label == null) label = GetComponentInChildren<UILabel>();
            if (label != null) label.text = value;
        }
    }
}
