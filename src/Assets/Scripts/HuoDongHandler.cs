/*
 * Requests server service 106 once at start, then opens a sub-panel chosen by the name of the
 * clicked button. Picking CheckBox1 hides the other three tabs by zero scale and changes the title
 * label. OnDisable puts the tabs and title back, then re-selects CheckBox0.
 */
using UnityEngine;

public class HuoDongHandler : MonoBehaviour
{

    private void Start()
    {
        // Start runs only the first time the component is enabled, so reopening the panel does not
        // send this request again.
        Client.Env.TheU3DClient.BeginInvokeServiceService(106, new object[0]);
    }

    private void ClickBtn(GameObject go)
    {
        if (go.name == "CheckBox0")
        {
            SceneControl.WuDojo.SetActive(true);
        }
        else if (go.name == "CheckBox1")
        {
            SceneControl.ArenaPanel.gameObject.SetActive(true);
            // Zero scale hides the tabs but leaves them active. Only OnDisable sets them back to
            // one, so they come back only when this panel closes.
            transform.Find("Btns/CheckBox0").localScale = Vector3.zero;
            transform.Find("Btns/CheckBox2").localScale = Vector3.zero;
            transform.Find("Btns/CheckBox3").localScale = Vector3.zero;
            transform.Find("UI/Label0").GetComponent<UILabel>().text = "竞技场";

        }
        else if (go.name == "CheckBox2")
        {
            SceneControl.MultipleCopy.gameObject.SetActive(true);

        }
        else if (go.name == "CheckBox3")
        {
            SceneControl.TrialPanel.gameObject.SetActive(true);
        }
        else if (go.name == "Close")
        {
            // Deactivating runs OnDisable, which restores the tab layout for the next opening.
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        transform.Find("Btns/CheckBox0").localScale = Vector3.one;
        transform.Find("Btns/CheckBox2").localScale = Vector3.one;
        transform.Find("Btns/CheckBox3").localScale = Vector3.one;
        transform.Find("UI/Label0").GetComponent<UILabel>().text = "活动";
        // Setting isChecked only changes the checkbox state. Calling OnClick as well fires that
        // button's message, so its target runs as if CheckBox0 had been pressed.
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().isChecked = true;
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UIButtonMessage>().OnClick();
    }
}
