/*
 * Spins whichever child figure is active around its vertical axis while the pointer drags.
 */
using UnityEngine;

/// <summary>
/// 负责底部小人旋转
/// </summary>
public class TurnScript : MonoBehaviour
{
    Transform temp;

    void OnDrag(Vector2 delta)
    {
        //找到当前激活的小人
        for (int i = 0; i < transform.childCount; i++ )
        {
            temp = transform.GetChild(i).Find(transform.GetChild(i).name);
            if (temp.gameObject.activeSelf)
            {
                // Pitch and roll are forced to zero; a 10-unit drag to the right takes 10 from the
                // yaw.
                temp.localEulerAngles = new Vector3(0, temp.localEulerAngles.y - delta.x, 0);
            }
        }
    }
}
