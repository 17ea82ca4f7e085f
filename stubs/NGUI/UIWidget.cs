// Stand-in for NGUI 2.x (UIWidget, UISprite, UILabel, UITexture, UIAtlas): widget state without drawing.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    // Size of the widget in its own local space (its transform's scale gives the pixels).
    public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

    // Offset of the widget's top-left corner from its pivot, in relative size units.
    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = new Vector2(0f, 0f);
            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
            return v;
        }
    }

    // Nothing is drawn, so there is no pixel size to snap to and nothing to rebuild.
    public virtual void MakePixelPerfect()
    {
    }

    /// <summary>
    /// This stub leaves the body empty, while NGUI's MarkAsChanged flags the widget so that its
    /// panel rebuilds the geometry on the next update.
    /// </summary>
    public virtual void MarkAsChanged()
    {
    }
}

public class UISprite : UIWidget
{
    UIAtlas mAtlas;
    string mSpriteName = "";
    float mFillAmount = 1f;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = string.IsNullOrEmpty(value) ? "" : value; }
    }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    string mText = "";
    bool mPassword = false;

    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;

    public string text { get { return mText; } set { mText = value == null ? "" : value; } }

    public bool password { get { return mPassword; } set { mPassword = value; } }

    // The text as it would be printed: colour codes removed, password masked.
    public string processedText
    {
        get
        {
            string s = StripSymbols(mText);
            return mPassword ? new string('*', s.Length) : s;
        }
    }

    public int lineCount
    {
        get
        {
            string s = processedText;
            return s.Length == 0 ? 0 : s.Split('\n').Length;
        }
    }

    // Printed size in font-size units: widest line (CJK characters full width, others half) by line count.
    public override Vector2 relativeSize
    {
        get
        {
            // NGUI works out a label's printed size with its font, but this stub only counts
            // characters: each one below U+2E80 adds half a unit and every other one adds one. For
            // example, "ab" on one line and "中" on the next gives (1, 2). Empty text still gives
            // (1, 1), because Split returns one empty line and both axes are kept at 1 or more.
            string[] lines = processedText.Split('\n');
            float width = 0f;
            foreach (string line in lines)
            {
                float w = 0f;
                foreach (char c in line)
                {
                    w += c < 0x2E80 ? 0.5f : 1f;
                }
                width = Mathf.Max(width, w);
            }
            return new Vector2(Mathf.Max(width, 1f), Mathf.Max((float)lines.Length, 1f));
        }
    }

    // Removes NGUI colour codes: [rrggbb] and [-].
    static string StripSymbols(string s)
    {
        if (s.IndexOf('[') < 0)
        {
            return s;
        }
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; ++i)
        {
            if (s[i] == '[')
            {
                if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
                {
                    i += 2;
                    continue;
                }
                if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6))
                {
                    i += 7;
                    continue;
                }
            }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; ++i)
        {
            if (!System.Uri.IsHexDigit(s[i]))
            {
                return false;
            }
        }
        return true;
    }
}

public class UITexture : UIWidget
{
    Texture mTexture;
    Material mMaterial;

    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public Material material { get { return mMaterial; } set { mMaterial = value; } }

    public Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            return mMaterial != null ? mMaterial.mainTexture : null;
        }
        set { mTexture = value; }
    }
}

public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
    }

    public List<Sprite> spriteList = new List<Sprite>();
}
