/*
 * Slides Target between preset positions one page at a time. The left and right buttons each start
 * a ChangePage coroutine, and nPage, endPos and isMoving are shared between overlapping clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DraggablePanel : MonoBehaviour
{
    public Transform Target;
    public UIImageButton Left;
    public UIImageButton Right;

    public float Speed = 1000f;
    public int nPage;
    /// <summary>
    /// Local position for each page index; it needs at least maxPage + 1 entries.
    /// </summary>
    public List<Vector3> pos;

    public Vector3 iniPos = Vector3.zero;
    public Vector3 endPos = new Vector3();
    public int maxPage = 0;
    bool isMoving = false;



    /// <summary>
    /// Jumps straight to a page without animating. Indices above maxPage are clamped, and callers
    /// must pass index &gt;= 0.
    /// </summary>
    public void UpdatePos(int index)
    {
        nPage = index;
        nPage = nPage > maxPage ? maxPage : nPage;
        iniPos = pos[nPage];
        Target.localPosition = iniPos;
    }
    IEnumerator ChangePage(int delataPage)
    {
        if (nPage + delataPage >= 0 && nPage + delataPage <= maxPage)
        {
            nPage += delataPage;
            UpdateButton();
            endPos = pos[nPage];

            // When a move is already running, this coroutine only changes endPos. The running loop
            // reads endPos every frame, so it heads for the new page instead.
            if (isMoving == false)
            {
                isMoving = true;
                while (true)
                {
                    // Moves at most Speed units per second; at 1000 and 60 frames per second that
                    // is about 16.7 units a frame.
                    Target.localPosition = Vector3.MoveTowards(Target.localPosition, endPos, Speed * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                    if (Target.localPosition == endPos)
                        break;
                }
                Target.localPosition = endPos;
                isMoving = false;
            }
        }
        UpdateButton();
        yield return 0;
    }

    public void UpdateButton()
    {
        if (nPage == 0)
        {
            Left.isEnabled = false;
            Left.GetComponentInChildren<UISprite>().color = new Color(0, 0, 0);
        }
        else
        {
            Left.isEnabled = true;
            Left.GetComponentInChildren<UISprite>().color = new Color(1, 1, 1);
        }
        if (nPage == maxPage)
        {
            Right.isEnabled = false;
            Right.GetComponentInChildren<UISprite>().color = new Color(0, 0, 0);
        }
        else
        {
            Right.isEnabled = true;
            Right.GetComponentInChildren<UISprite>().color = new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// Stopping the coroutines skips the line that resets isMoving, so it is cleared here.
    /// Otherwise later clicks would never animate.
    /// </summary>
    public void StopMove()
    {
        StopAllCoroutines();
        isMoving = false;
    }

    void OnClickLeft()
    {
        StartCoroutine(ChangePage(-1));
    }

    void OnClickRight()
    {
        StartCoroutine(ChangePage(+1));
    }

}
