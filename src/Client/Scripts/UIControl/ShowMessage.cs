/*
 * Floating message. Show resets the timer, text, optional colour and start position, then
 * activates the object. Update moves it up slowly for about 0.7 seconds and faster afterwards.
 * Once its screen y passes the top of the screen, it resets the timer and hides itself.
 */
using UnityEngine;


public class ShowMessage : MonoBehaviour
{
    public Camera cmCamera;
    public UILabel label;


    float time;

    public Vector3 initPos;
    void Start()
    {
        time = 0;
    }


    void Update()
    {
        // Before 0.7 seconds the speed is a fifth of one unit per second.
        if (time > 0.7)
        {
            transform.Translate(Vector3.up * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.up * Time.deltaTime * 0.2f);
        }

        if (cmCamera.WorldToScreenPoint(transform.position).y > Screen.height)
        {

            time = 0; gameObject.SetActive(false);
        }
        else
        {
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Unity calls this when the component is reset in the editor. It fills the references and
    /// records the position that Show returns to.
    /// </summary>
    void Reset()
    {
        label = transform.FindChild("Label").GetComponent<UILabel>();
        cmCamera = NGUITools.FindInParents<Camera>(gameObject);

        initPos = transform.localPosition;
    }

    public void Show(string message, Color? color = null)
    {
        time = 0;
        label.text = message;
        if (color != null)
            label.color = color.Value;

        transform.localPosition = initPos;

        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
    }
}
