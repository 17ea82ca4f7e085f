/*
 * Enables the second TweenPosition on this object, so at least two must be attached.
 */
using UnityEngine;

public class StartTweenPos : MonoBehaviour
{
    private void StartAnimation()
    {
        TweenPosition[] tps = transform.GetComponents<TweenPosition>();
        tps[1].enabled = true;
    }
}
