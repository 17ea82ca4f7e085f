/*
 * Binds this device to a new user name and password through an HTTP GET built from
 * URLHelper.BindURL and the device's unique id. On a success code it saves the credentials to
 * PlayerPrefs, shows a popup and closes the panel; any other reply maps to a message. Closing the
 * panel by either path triggers HomeUIController.CheckBind.
 */
using UnityEngine;
using System.Collections;
using Client;
using GameServer.ShareModel;

public class BindController : MonoBehaviour
{
	public UILabel UserName;
	public UILabel PassWord;
	public UILabel DefinePwd;
    
    private IEnumerator BindUserName(string mUserName, string mPassword)
    {
        string url = string.Format(URLHelper.BindURL, SystemInfo.deviceUniqueIdentifier, "123456", mUserName, mPassword);
        WWW www = new WWW(url);
        // Waits until the request finishes; a null error means the request went through, and the
        // body is then matched against the ResponseCode constants.
        yield return www;

        if (www.error == null)
        {
            if (www.text == ResponseCode.UserNameBindSuccess)
            {
                // The new credentials replace whatever is stored under the username_cy and
                // password_cy keys.
                PlayerPrefs.SetString("username_cy", mUserName);
                PlayerPrefs.SetString("password_cy", mPassword);
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("绑定成功,以后请使用账号\n" + mUserName + "\n登录游戏", true);
                this.gameObject.SetActive(false);
            }
            else if (www.text == ResponseCode.UserNameFormateInvalid)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("用户名格式不正确");
            }
            else if (www.text == ResponseCode.PasswordFormateInvalid)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("密码格式不正确");
            }
            else if (www.text == ResponseCode.UserNameHaveRegisted)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("用户名已存在");
            }
            else if (www.text == ResponseCode.PasswordError)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("原始密码不正确");
            }
            else
            {
                // Any body that matches none of the known codes gets this generic refusal.
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该账号不能绑定");
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("网络异常.");
        }
    }
	
	void OnClickDefine()
	{
        // Checks in order: user name format, a non-empty password, and a matching confirmation.
        // The first failure shows its message and stops.
        if (!LoginScript.UserName_Reg(UserName.text))
        {
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("账号为4-20位数字与字母的组合.");
			return;
        }
		if(PassWord.text == string.Empty)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请输入密码!");
			return;
		}
		if(PassWord.text != DefinePwd.text)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("两次密码不一致,请重新输入!");
			return;
		}
		else
		{
			StartCoroutine(BindUserName(UserName.text, PassWord.text));
		}
	}

	void OnClickCancel()
	{
		this.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// All three fields are cleared each time the panel opens.
		UserName.text = string.Empty;
		PassWord.text = string.Empty;
		DefinePwd.text = string.Empty;
	}

	void OnDisable()
	{
		// Runs after success as well as after cancel, since both deactivate this object.
		HomeUIController.CheckBind();
	}
}
