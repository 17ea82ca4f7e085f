/*
 * Animates a submenu's active children between the origin and evenly spaced slots along x or y.
 * Each click reverses openBool and starts the matching direction, stopping the other. When
 * opening, each child in turn moves to a point near its slot, then MenuGoEnd settles it while the
 * next child starts. When closing, each child is nudged, then MenuBackStart returns it to the
 * origin while it fades, with 0.1 s between children. MenuBackPosition and MenuGoPosition snap to
 * either state at once.
 */
using UnityEngine;
using System.Collections;

public class MenuOpen : MonoBehaviour
{
    public Arrangement arrangement;
    public GameObject[] MenuChildrens;
    public bool openBool;//下级菜单开关状态
    public float space;

    /// <summary>
    /// Every animation loop checks its flag each frame. Flipping the flags in OnClick stops a move
    /// in the other direction partway through.
    /// </summary>
    bool MenuGoBool;
    bool MenuBackBool;

    public void OnClick()
    {

        if(openBool)
        {
            MenuGoBool = false;
            MenuBackBool = true;
            StopCoroutine("MenuGo");
            StopCoroutine("MenuGoEnd");
            StartCoroutine("MenuBack");
            openBool = false;
        }
        else
        {
            // Opening first snaps all children to the origin with alpha 0. The open animation
            // therefore starts from the closed layout even if a close was cut short.
            MenuBackPosition();
            MenuGoBool = true;
            MenuBackBool = false;
            StopCoroutine("MenuBack");
            StopCoroutine("MenuBackStart");
            StartCoroutine("MenuGo");
            openBool = true;
        }
    }

    IEnumerator LockBreak()
    {
        yield return new WaitForSeconds(1);
    }

    public void MenuBackPosition()
    {
        for (int i = 0; i < MenuChildrens.Length; i++)
        {
            MenuChildrens[i].transform.localPosition = new Vector3(0, 0, 0);
            MenuChildrens[i].GetComponent<UIPanel>().alpha = 0;
        }
        // OnClick sets openBool to true straight after calling this, so the false value here only
        // lasts when it is called from elsewhere.
        openBool = false;
    }

    public void MenuGoPosition()
    {
        int TheChildren = 0;
        for (int i = 0; i < MenuChildrens.Length; i++)
        {
            if (MenuChildrens[i].activeSelf)
            {
                TheChildren++;
                // Only active children take a slot, so there are no gaps. With space 80, the third
                // active child goes to 240.
                MenuChildrens[i].transform.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(TheChildren * space, 0, 0) : new Vector3(0, TheChildren * space, 0);
                MenuChildrens[i].GetComponent<UIPanel>().alpha = 1;
            }
        }
        openBool = true;
    }

    IEnumerator MenuBack()
    {
        int at = 0;
        for (int i = 0; i < MenuChildrens.Length; i++)
        {
            if (MenuChildrens[i].activeSelf)
            {
                at++;
                // Each child is first nudged 5 units, x down or y up, at 800 units/s before it
                // heads back to the origin.
                Vector3 FPosition = arrangement == Arrangement.Horizontal ? new Vector3(MenuChildrens[i].transform.localPosition.x - 5, 0, 0) : new Vector3(0, MenuChildrens[i].transform.localPosition.y + 5, 0);
                while (MenuChildrens[i].transform.localPosition != FPosition && MenuBackBool)
                {
                    MenuChildrens[i].transform.localPosition = Vector3.MoveTowards(MenuChildrens[i].transform.localPosition, FPosition, Time.deltaTime * 800);
                    yield return new WaitForEndOfFrame();
                }
                // MenuBackStart runs on its own. This loop waits 0.1 s and then moves the next
                // child, so the children close one after another. Speed is 650*at, so a child at
                // slot 3 moves at 1950 u/s and every child takes about space/650 s to reach the
                // origin.
                StartCoroutine(MenuBackStart(i, at));
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    IEnumerator MenuBackStart(int i, float at)
    {
        while (MenuChildrens[i].transform.localPosition != new Vector3(0, 0, 0) && MenuBackBool)
        {
            MenuChildrens[i].transform.localPosition = Vector3.MoveTowards(MenuChildrens[i].transform.localPosition, new Vector3(0, 0, 0), Time.deltaTime * 650 * at);
            // Alpha is position divided by slot distance, so it falls from 1 to 0 as the child
            // reaches the origin.
            MenuChildrens[i].GetComponent<UIPanel>().alpha = arrangement == Arrangement.Horizontal ? MenuChildrens[i].transform.localPosition.x / (at * space) : MenuChildrens[i].transform.localPosition.y / (at * space);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator MenuGo()
    {
        int at = 0;
        for (int i = 0; i < MenuChildrens.Length; i++)
        {
            if (MenuChildrens[i].activeSelf)
            {
                at++;
                // The approach target sits 5 units before the slot horizontally, or 5 past it
                // vertically, and at z 5. MenuGoEnd later brings z back to 0.
                Vector3 FPosition = arrangement == Arrangement.Horizontal ? new Vector3(at * space - 5, 0, 5) : new Vector3(0, at * space + 5, 5);
                while (MenuChildrens[i].transform.localPosition != FPosition && MenuGoBool)
                {
                    MenuChildrens[i].transform.localPosition = Vector3.MoveTowards(MenuChildrens[i].transform.localPosition, FPosition, Time.deltaTime * 700 * at);
                    // Alpha follows the same ratio of position to slot distance. With space 80 and
                    // the first horizontal slot, it reaches 75/80 at the approach point.
                    MenuChildrens[i].GetComponent<UIPanel>().alpha = arrangement == Arrangement.Horizontal ? MenuChildrens[i].transform.localPosition.x / (at * space) : MenuChildrens[i].transform.localPosition.y / (at * space);
                    yield return new WaitForEndOfFrame();
                }
                // The while loop above finishes each child's approach before the next child
                // starts. MenuGoEnd does the final settle at the same time.
                StartCoroutine(MenuGoEnd(i, at));
            }
        }
    }

    IEnumerator MenuGoEnd(int i, int at)
    {
        Vector3 FPosition = arrangement == Arrangement.Horizontal ? new Vector3(at * space, 0, 0) : new Vector3(0, at * space, 0);
        // The child settles from the approach point onto its exact slot at 650 units/s.
        while (MenuChildrens[i].transform.localPosition != FPosition && MenuGoBool)
        {
            MenuChildrens[i].transform.localPosition = Vector3.MoveTowards(MenuChildrens[i].transform.localPosition, FPosition, Time.deltaTime * 650);
            yield return new WaitForEndOfFrame();
        }
    }

    public enum Arrangement
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
