// Stand-in for NGUI 2.x (UISpriteAnimation, TypewriterEffect): flip-book sprite animation and typed-out label text over time.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    int mFPS = 30;
    string mPrefix = "";
    bool mLoop = true;

    // Private in NGUI; public here because the scripts change its atlas. The sprite on the same object.
    [HideInInspector]
    public UISprite mSprite;

    float mDelta = 0f;
    int mIndex = 0;
    bool mActive = true;
    List<string> mSpriteNames = new List<string>();

    public int frames { get { return mSpriteNames.Count; } }

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    public bool loop { get { return mLoop; } set { mLoop = value; } }

    public bool isPlaying { get { return mActive; } }

    void Awake()
    {
        mSprite = GetComponent<UISprite>();
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;

            if (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    mActive = loop;
                }

                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    mSprite.MakePixelPerfect();
                }
            }
        }
    }

    // The atlas sprites whose names start with namePrefix, sorted by name.
    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UIAtlas.Sprite sprite in mSprite.atlas.spriteList)
            {
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sprite.name);
                }
            }
            mSpriteNames.Sort();
        }
    }

    public void Reset()
    {
        mActive = true;
        mIndex = 0;

        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            mSprite.MakePixelPerfect();
        }
    }
}

// The project's version: plays on its own when enabled, StartPlay/FinishPlay drive it, and it disables itself when done.
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;

    // True while characters are still being revealed.
    public bool isPlay = false;

    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;

    // Starts revealing the label's current text from its first character.
    public void StartPlay()
    {
        mLabel = GetComponent<UILabel>();
        mText = mLabel != null ? mLabel.text : "";
        mOffset = 0;
        mNextChar = Time.time;
        if (mLabel != null) mLabel.text = "";
        isPlay = true;
        enabled = true;
    }

    // Shows the whole text at once and stops.
    public void FinishPlay()
    {
        if (mLabel != null && mText != null) mLabel.text = mText;
        if (mText != null) mOffset = mText.Length;
        isPlay = false;
        enabled = false;
    }

    void Update()
    {
        if (mLabel == null) StartPlay();

        if (mOffset < mText.Length)
        {
            if (mNextChar <= Time.time)
            {
                charsPerSecond = Mathf.Max(1, charsPerSecond);
                float delay = 1f / charsPerSecond;
                char c = mText[mOffset];
                if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;
                mNextChar = Time.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
        }
        else
        {
            isPlay = false;
            enabled = false;
        }
    }
}
