/*
 * Lays out menu items in a row or grid and fits the clip area to the screen. Start places Sprite2
 * and the panel clip from the screen width scaled to a 640-unit height. After 0.3 s it resets the
 * scroll bar. MenuGoPosition is public and places the counted items from space and off.
 */
using UnityEngine;
using System.Collections;

public class MenuArrangement : MonoBehaviour
{
    public GameObject[] MenuChildrens;
    public float space;
    public float off;
    public Transform Sprite2;
    public int Long;
    public Transform temScrollBar;

    void Start()
    {
        if (Sprite2 == null)
        {
            return;
        }
        // Screen.width * 640 / Screen.height is the screen width in UI units when the height maps
        // to 640. For example, 1136x640 gives 1136, so the sprite's x becomes -1121.
        Sprite2.localPosition = new Vector3(-Screen.width * 640f / Screen.height + 15, Sprite2.localPosition.y, Sprite2.localPosition.z);
        // The clip centre is half that width to the left, and its width is 60 less. At 1136 wide
        // this gives centre -568 and width 1076.
        transform.GetComponent<UIPanel>().clipRange = new Vector4(-Screen.width * 640f / Screen.height / 2, 0, Screen.width * 640f / Screen.height - 60, 0);
        StartCoroutine("ScrollBarWait");
    }

    IEnumerator ScrollBarWait()
    {
        yield return new WaitForSeconds(0.3f);
        // The scroll bar is reset only while it is visible, meaning its alpha is not 0.
        if (temScrollBar.GetComponent<UIScrollBar>().alpha != 0)
        {
            temScrollBar.GetComponent<UIScrollBar>().scrollValue = 0;
        }
    }

    public void MenuGoPosition()
    {
        int TheChildren = 0;
        int Lines = 0;
        for (int i = 0; i < MenuChildrens.Length; i++)
        {
            // An inactive item still takes a slot when its OpenLevel is 999.
            if (MenuChildrens[i].activeSelf || (MenuChildrens[i].GetComponent<OpenLevel>() != null && MenuChildrens[i].GetComponent<OpenLevel>().openLevel == 999))
            {
                TheChildren++;
                if (Long > 0)
                {
                    if (TheChildren % Long == 0)
                    {
                        TheChildren = 1;
                        Lines++;
                    }
                    MenuChildrens[i].transform.localPosition = new Vector3(TheChildren * space + off, Lines * space, 0);
                }
                else
                {
                    // If Long is 0 or less, all items go in one row at x = n*space + off, with the
                    // first item one space past off.
                    MenuChildrens[i].transform.localPosition = new Vector3(TheChildren * space + off, 0, 0);
                }
            }
        }
    }
}
