/*
 * Handles card-code redemption: the confirm handler rejects an empty entry, otherwise sends the
 * code with a date-derived value, login id and server id to a web endpoint, then shows the reply
 * or a network-failure message.
 */
using UnityEngine;
using System.Collections;
using System;

public class GiftCardController : MonoBehaviour
{
    public UILabel input;

	public GiftCardController (){}

    void OnEnable()
    {
        // Clears any earlier entry each time the panel is shown.
        input.text = string.Empty;
    }

    void Update()
    {
        // Spaces are removed only while the parent input is not being edited.
        if (!input.transform.parent.GetComponent<UIInput>().selected)
        {
            input.text = input.text.Replace(" ", string.Empty);
        }
    }
    void OnClickClose()
    {
        gameObject.SetActive(false);
    }
    void OnClickDefine()
    {
        if (string.IsNullOrEmpty(input.text))
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请输入验证码.",null);
            return;
        }
        StartCoroutine(CheckCard());
    }
    IEnumerator CheckCard()
    {
        decimal year = Convert.ToDecimal(DateTime.Now.Year);
        decimal month = Convert.ToDecimal(DateTime.Now.Month);
        decimal day = Convert.ToDecimal(DateTime.Now.Day);
        // Decimal division keeps the fraction of year / day, so ToInt32 rounds the difference to
        // the nearest integer instead of truncating.
        int code = Convert.ToInt32(year * month * day - year / day);
        // The wait indicator shown here is closed after the request on both the success and error
        // paths.
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitData(0f);
        // A fresh guid makes every request URL unique.
        string url = string.Format(URLHelper.CardURL, code, Client.GameRoleData.RoleData.roleInfo.login_id, input.text, Client.Env.ServerID) + "&guid=" + System.Guid.NewGuid();
        WWW www = new WWW(url);
        Debug.Log(URLHelper.CardURL);
        yield return www;
        if (www.error == null)
        {
            // The whole response body is decoded as UTF-8 and shown unchanged.
            string result = System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(result,null);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("网络连接失败.",null);
        }
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitDataEnd(null);
    }
}
