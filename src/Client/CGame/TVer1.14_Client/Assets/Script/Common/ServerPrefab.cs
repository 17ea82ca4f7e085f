/*
 * Draws one server entry in the server list from ServerInfo and enters that server when clicked.
 * Labels not set in the inspector are found in Awake under children with matching names. Start
 * reads ServerInfo only once, on the first frame, so later changes to ServerInfo are not redrawn.
 */
using UnityEngine;
public class ServerPrefab : MonoBehaviour {
    public ServerModel ServerInfo = new ServerModel();
    public LoginScript loginScript;
    public UILabel ServerID;
    public UILabel ServerName;
    public UILabel ServerStatus;
    public bool lastServer = false;
    void Awake()
    {
        if (ServerID == null)
        {
            ServerID = transform.FindChild("ServerID").GetComponent<UILabel>();
        }
        if (ServerName == null)
        {
            ServerName = transform.FindChild("ServerName").GetComponent<UILabel>();
        }
        if (ServerStatus == null)
        {
            ServerStatus = transform.FindChild("ServerStatus").GetComponent<UILabel>();
        }
    }
	// Use this for initialization
	void Start () {
        if (ServerID != null) {
            // Ids at or above 202001 are shown offset from that value, so 202005 is displayed as 5
            // followed by 区. Smaller ids are shown as they are.
            ServerID.text = (ServerInfo.ServerId >= 202001 ? ServerInfo.ServerId - 202001 : ServerInfo.ServerId) + "区";
        }
        if (ServerName != null) {
            ServerName.text = ServerInfo.ServerName;
        }
        if (ServerStatus != null) {
            // Each known ServerStateType gets its own fixed text and color. Disable and unknown
            // values leave the label unchanged.
            if (ServerInfo.ServerStatus == ServerStateType.Normal)
            { 
                ServerStatus.color = new Vector4(0, 0.6f, 0.8f, 1);
                ServerStatus.text = "正常";
            }
            else if (ServerInfo.ServerStatus == ServerStateType.Weihu)
            {
                ServerStatus.color = new Vector4(0.4f, 0.4f, 0.4f, 1);
                ServerStatus.text = "维护";
            }
            else if (ServerInfo.ServerStatus == ServerStateType.Tuijian)
            {
                ServerStatus.color = new Vector4(0, 1, 0, 1);
                ServerStatus.text = "推荐";
            }
            else if (ServerInfo.ServerStatus == ServerStateType.Baoman)
            {
                ServerStatus.color = new Vector4(1, 1, 0.2f, 1);
                ServerStatus.text = "爆满";
            }
            else if (ServerInfo.ServerStatus == ServerStateType.GM)
            {
                ServerStatus.color = new Vector4(1, 0, 0, 1);
                ServerStatus.text = "新服";
            }
            else if (ServerInfo.ServerStatus == ServerStateType.Hot)
            {
                ServerStatus.color = new Vector4(1, 1, 0.2f, 1);
                ServerStatus.text = "火爆";
            }

        }
	}

    /// <summary>
    /// The choice is stored in the static LoginScript.lastServer before OnEnterGame runs on
    /// whichever LoginScript FindObjectOfType returns.
    /// </summary>
    void OnClick() {
        LoginScript.lastServer = ServerInfo;
        LoginScript ls = (LoginScript)GameObject.FindObjectOfType(typeof(LoginScript));
        ls.OnEnterGame();
    }


}
