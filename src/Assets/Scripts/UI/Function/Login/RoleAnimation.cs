/*
 * Runs a three-slot carousel of role portraits. Each RoleAnimation has a state, and Play finds the
 * holders of states 0, 1 and 2. It moves the one whose object name matches checkName to the centre
 * at full size and opacity, with its caption fading in. The portrait found with state 1 moves to a
 * dimmed, smaller side spot, and states are reassigned to match. Goals are written into the body's
 * start/end arrays before its Play call.
 */
using UnityEngine;

public class RoleAnimation : MonoBehaviour {

    /// <summary>
    /// Play looks portraits up by 0, 1 or 2; the one it centres is given 1.
    /// </summary>
    public int state;
    public UISprite word;
    public SimpleAnimationControl body;
    /// <summary>
    /// Full-size scale for the centre; side portraits get 0.7 times this.
    /// </summary>
    public Vector3 bodySize;

    public static void Play(RoleAnimation[] mras, string checkName)
    {
        // FirstOrDefault takes the first match per state. The portrait found with state 1 is used
        // in both branches without a null check, so one must exist whenever a branch runs.
        RoleAnimation current = System.Linq.Enumerable.FirstOrDefault(mras , c=>c.state == 0);
        RoleAnimation left = System.Linq.Enumerable.FirstOrDefault(mras, c => c.state == 1);
        RoleAnimation right = System.Linq.Enumerable.FirstOrDefault(mras, c => c.state == 2);

        // A matching name on a state-1 portrait runs neither branch, so nothing moves.
        if (current != null && current.name == checkName) {
            //current
            current.body.GetComponent<UISprite>().depth = 3;
            // For position, scale and alpha, index 0 gets the present value, so motion starts
            // where the portrait is, and index 1 gets the goal.
            current.body.localPosition[0] = current.body.transform.localPosition;
            current.body.localPosition[1] = Vector3.zero;
            current.body.localScale[0] = current.body.transform.localScale;
            current.body.localScale[1] = current.bodySize;
            current.body.alpha[0] = current.body.GetComponent<UISprite>().alpha;
            current.body.alpha[1] = 1;
            current.body.Play();
            current.state = 1;
            // Alpha is set to 0 before activation so the NGUI TweenAlpha fades the caption in from
            // invisible over 1.5 s.
            current.word.alpha = 0;
            current.word.gameObject.gameObject.SetActive(true);
            TweenAlpha.Begin(current.word.gameObject, 1.5f , 1);
            //left
            left.body.GetComponent<UISprite>().depth = 2;
            left.body.localPosition[0] = left.body.transform.localPosition;
            // The displaced portrait goes 120 units right here; the other branch sends it 120
            // left.
            left.body.localPosition[1] = new Vector3(120 , 0 , 0);
            left.body.localScale[0] = left.body.transform.localScale;
            left.body.localScale[1] = left.bodySize * 0.7f;
            left.body.alpha[0] = left.body.GetComponent<UISprite>().alpha;
            left.body.alpha[1] = 0.5f;
            left.body.Play();
            left.state = 2;
            // Only the centred portrait shows its caption.
            left.word.gameObject.gameObject.SetActive(false);
        }
        else if (right != null && right.name == checkName)
        {
            //right
            right.body.GetComponent<UISprite>().depth = 3;
            right.body.localPosition[0] = right.body.transform.localPosition;
            right.body.localPosition[1] = Vector3.zero;
            right.body.localScale[0] = right.body.transform.localScale;
            right.body.localScale[1] = right.bodySize;
            right.body.alpha[0] = right.body.GetComponent<UISprite>().alpha;
            right.body.alpha[1] = 1;
            right.body.Play();
            right.state = 1;
            right.word.alpha = 0;
            right.word.gameObject.gameObject.SetActive(true);
            TweenAlpha.Begin(right.word.gameObject, 1.5f, 1);
            //left
            left.body.GetComponent<UISprite>().depth = 2;
            left.body.localPosition[0] = left.body.transform.localPosition;
            left.body.localPosition[1] = new Vector3(-120, 0, 0);
            left.body.localScale[0] = left.body.transform.localScale;
            left.body.localScale[1] = left.bodySize * 0.7f;
            left.body.alpha[0] = left.body.GetComponent<UISprite>().alpha;
            left.body.alpha[1] = 0.5f;
            left.body.Play();
            // The portrait moved left gets state 0 here, against 2 in the first branch.
            left.state = 0;
            left.word.gameObject.gameObject.SetActive(false);
        }
    }
}
