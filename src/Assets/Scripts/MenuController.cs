/*
 * For one second, Open shows or hides the children of each MenuBottom group by how far they are
 * from OpenBotton, measured in BottomRight's local space. Group 0 is measured along x and the
 * other groups along y. After that, End shows every child whose collider is enabled. The
 * collider's enabled flag decides which children may ever be shown.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour
{
    public GameObject[] MenuBottom;
    public GameObject OpenBotton;
    public GameObject BottomRight;
    float SignTime;
    public float Distance;

    public void Open()
    {
        StartCoroutine(TellMenuMove());
    }

    IEnumerator TellMenuMove()
    {
        // SignTime is shared. Calling Open again starts a second coroutine and resets it, so both
        // loops end one second after the latest call.
        SignTime = Time.time;
        while (Time.time - SignTime < 1)
        {
            Move();
            yield return null;
        }
        End();
    }

    void Move()
    {
        for (int a = 0; a < MenuBottom.Length; a++)
        {
            if (a == 0)
            {
                for (int b = 0; b < MenuBottom[a].transform.childCount; b++)
                {
                    // Both points are converted into BottomRight's space so that their x values
                    // can be compared. A child is hidden when its x is more than OpenBotton's x
                    // minus Distance. With Distance 100 and the button at 0, a child at -80 hides
                    // and one at -150 shows.
                    if (BottomRight.transform.InverseTransformPoint(MenuBottom[a].transform.GetChild(b).transform.position).x - BottomRight.transform.InverseTransformPoint(OpenBotton.transform.position).x > -Distance)
                    {
                        MenuBottom[a].transform.GetChild(b).gameObject.SetActive(false);
                    }
                    else if (MenuBottom[a].transform.GetChild(b).collider.enabled)
                    {
                        MenuBottom[a].transform.GetChild(b).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                for (int h = 0; h < MenuBottom[a].transform.childCount; h++)
                {
                    // The other groups use y. A child is hidden while it is less than Distance
                    // above the button. With Distance 100 and the button at 0, a child at 60 hides
                    // and one at 150 shows.
                    if (BottomRight.transform.InverseTransformPoint(MenuBottom[a].transform.GetChild(h).transform.position).y - BottomRight.transform.InverseTransformPoint(OpenBotton.transform.position).y < Distance)
                    {
                        MenuBottom[a].transform.GetChild(h).gameObject.SetActive(false);
                    }
                    else if (MenuBottom[a].transform.GetChild(h).collider.enabled)
                    {
                        MenuBottom[a].transform.GetChild(h).gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    void End()
    {
        // End only shows children and never hides any. A child whose collider is disabled keeps
        // whatever state Move left it in.
        for (int a = 0; a < MenuBottom.Length; a++)
        {
            if (a == 0)
            {
                for (int b = 0; b < MenuBottom[a].transform.childCount; b++)
                {
                    if (MenuBottom[a].transform.GetChild(b).collider.enabled)
                    {
                        MenuBottom[a].transform.GetChild(b).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                for (int h = 0; h < MenuBottom[a].transform.childCount; h++)
                {
                    if (MenuBottom[a].transform.GetChild(h).collider.enabled)
                    {
                        MenuBottom[a].transform.GetChild(h).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
