/*
 * Runs a holiday activity panel. On enable it fills the labels, button layout and background from
 * the config row whose id equals activity_id, then asks the server for the role's holiday records.
 * Replies reach handlers that Awake registers by name. GetHolidayRewardData replaces the cached
 * record list, GetHolidayReward swaps one record, and both then pass reward config rows to
 * HolidayActivityObject children through UpdateItems. The images are downloaded into persistent
 * storage and kept in static materials that every instance shares. mInstance lets the static
 * coroutine apply a finished background to whichever panel is enabled.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLib.GameService;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using Client.Event;
using Client.Event_Code;


public class HolidayActivityController : MonoBehaviour
{
    /// <summary>
    /// Static material built from the loading image. UpdateLabel starts its download only while
    /// this is null, so a failed download is tried again on the next enable.
    /// </summary>
    public static Material LoadingMaterial;

    /// <summary>
    /// Fixed activity id. It selects the config row in UpdateLabel and the reward rows in
    /// UpdateItems, and it is the value sent with the open query.
    /// </summary>
    private int activity_id = 1;
    /// <summary>
    /// Static background material shared across enables and instances. Once it is set, UpdateLabel
    /// reuses it instead of downloading again.
    /// </summary>
    public static Material PicMaterial;

    /// <summary>
    /// Set while a panel is enabled and cleared on disable, so a download that finishes later only
    /// updates a live panel.
    /// </summary>
    public static HolidayActivityController mInstance;

    public static bool HolidayIsOpenByLocal
    {
        get
        {
            bool result = false;
            // Compares the local clock with the row whose id is 1, assuming that row exists. The
            // window is half-open: begin_time counts as open and end_time counts as closed.
            Base_Holiday_Activity mActive = Client.GameFileData.BaseData.baseHolidayActivity.FirstOrDefault(c => c.id == 1);
            if (DateTime.Now >= mActive.begin_time && DateTime.Now < mActive.end_time)
            {
                result = true;
            }
            return result;
        }
    }
    public UITexture Background;
    public UILabel labelTime;
    public UILabel Introduce1;
    public UILabel Introduce2;
    public Transform LoginItem;
    public Transform ItemList;
    public Transform BtnPay;

    #region 系统函数
    void Awake()
    {
        // Binds handler names and parameter types to the client dispatcher, so the data replies to
        // OnEnable's request can reach this instance.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetHolidayRewardData", new Type[] { typeof(List<Role_Holiday_Record>) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetHolidayReward", new Type[] { typeof(Role_Holiday_Record) });
    }

    void OnEnable()
    {
        mInstance = this;
        UpdateLabel();
        // The reply is delivered to GetHolidayRewardData, which caches the records and redraws the
        // reward slots.
        Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.GetHolidayData));
    }

    void OnDisable()
    {
        mInstance = null;
    }

    #endregion

    #region 网络事件
    [CommandID((ushort)(GameCommand.ActivityIsOpen))]
    [MethodType(MethodTypeEnum.Queue)]
    public void ActivityIsOpen(bool value)
    {
        // Shows or hides the Moon menu entry, then has the MenuArrangement reposition the menu
        // entries.
        SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Moon").gameObject.SetActive(value);
        SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop").GetComponents<MenuArrangement>()[0].MenuGoPosition();
    }

    [CommandID((ushort)(GameCommand.GetHolidayData))]
    [MethodType(MethodTypeEnum.Queue)]
    public void GetHolidayRewardData(List<Role_Holiday_Record> data)
    {
        // Copies the incoming list, so later Remove and Add calls in GetHolidayReward work on the
        // cached copy only.
        GameRoleData.RoleData.roleHolidayRecord = new List<Role_Holiday_Record>(data);
        UpdateItems();
    }

    [CommandID((ushort)(GameCommand.GetHolidayReward))]
    [MethodType(MethodTypeEnum.Queue)]
    public void GetHolidayReward(Role_Holiday_Record data)
    {
        if (data != null)
        {
            // Replaces the record with the same id. When none matches, old is null, Remove returns
            // false and the new record is simply appended.
            Role_Holiday_Record old = GameRoleData.RoleData.roleHolidayRecord.FirstOrDefault(c => c.id == data.id);
            GameRoleData.RoleData.roleHolidayRecord.Remove(old);
            GameRoleData.RoleData.roleHolidayRecord.Add(data);

            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取成功.");
            UpdateItems();
        }
    }
    #endregion

    #region 私有函数
    private void UpdateLabel()
    {
        Base_Holiday_Activity mActive= Client.GameFileData.BaseData.baseHolidayActivity.FirstOrDefault(c=>c.id==activity_id);
        // Literal backslash-n sequences become line breaks. The array holds '#' twice, so the text
        // splits on single '#' with empty parts dropped: "time##intro A##intro B" gives the three
        // labels their parts, and fewer than three parts will not fill them.
        string mlabel = mActive.introduce1.Replace("\\n","\n");
        string[] s=   mlabel.Split(new char[]{'#','#'},StringSplitOptions.RemoveEmptyEntries);
        labelTime.text=s[0];
        Introduce1.text =s[1];
        Introduce2.text = s[2];
        if (PicMaterial == null)
        {
            // Downloads from the URL in introduce2 and caches the file under pic_name.
            StartCoroutine(DownLoadPic(mActive.introduce2, mActive.pic_name));
        }
        else
        {
            Background.material = PicMaterial;
        }

        if (LoadingMaterial == null)
        {
            StartCoroutine(DownLoadPic(mActive.loading_web, mActive.loading_name,true));
        }


        // Position fields are "x,y" integers and color fields are "r,g,b" in 0-255. For example
        // "255,128,0" becomes (1, about 0.502, 0) after dividing by 255.
        string[] pos = mActive.Btn_Pos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string[] scale = mActive.Btn_Scale.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string[] Color = mActive.Btn_Label_Color.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string[] ItemPos = mActive.Item_Pos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        BtnPay.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), -10);

        // Loads the button atlas from Resources by the configured name; a missing asset leaves the
        // cast null.
        BtnPay.GetComponentInChildren<UISprite>().atlas = Resources.Load(mActive.Btn_Altas, typeof(UIAtlas)) as UIAtlas;
        BtnPay.GetComponentInChildren<UISprite>().spriteName = mActive.Btn_Sprite;

        UILabel BtnLabel=  BtnPay.GetComponentInChildren<UILabel>();

        BtnLabel.transform.localScale = new Vector3((float)(mActive.Btn_Label_Scale.Value), (float)(mActive.Btn_Label_Scale.Value));

        BtnLabel.color = new UnityEngine.Color(float.Parse(Color[0]) / 255, float.Parse(Color[1]) / 255, float.Parse(Color[2]) / 255);
        // A null Btn_Label_EColor means no outline. Otherwise the outline color is parsed like the
        // label color.
        if (mActive.Btn_Label_EColor != null)
        {
            string[] EColor = mActive.Btn_Label_EColor.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            BtnLabel.effectStyle = UILabel.Effect.Outline;
            BtnLabel.effectColor = new UnityEngine.Color(float.Parse(EColor[0]) / 255, float.Parse(EColor[1]) / 255, float.Parse(EColor[2]) / 255);
        }
        else
        {
            BtnLabel.effectStyle = UILabel.Effect.None;
        }
        LoginItem.localPosition = new Vector3(int.Parse(ItemPos[0]), int.Parse(ItemPos[1]), -10);
    }

    private void UpdateItems()
    {
        // Type 1 rows, in config order, fill children named Item0, Item1 and so on, and null hides
        // the rest. With five children and three rows, Item0 to Item2 get rows and Item3 and Item4
        // are hidden.
        List<Base_Holiday_Reward> mylist= Client.GameFileData.baseData.baseHolidayRewards.Where(c => c.activity_id == activity_id && c.activity_type== 1).ToList();  
        for (int i = 0; i < ItemList.childCount; i++)
        {
            Transform cur_go = ItemList.FindChild("Item" + i);
            if (i < mylist.Count)
            {
                cur_go.GetComponent<HolidayActivityObject>().BaseData = mylist[i];
            }
            else
            {
                cur_go.GetComponent<HolidayActivityObject>().BaseData = null;
            }
        }

        // The first type 0 row goes to LoginItem; when there is none, null hides it.
        Base_Holiday_Reward mybase = Client.GameFileData.baseData.baseHolidayRewards.FirstOrDefault(c => c.activity_id == activity_id && c.activity_type == 0);
        LoginItem.GetComponent<HolidayActivityObject>().BaseData = mybase;
    }

    #endregion
    #region 点击
    /// <summary>
    /// 点击充值
    /// </summary>
    private void OnClickPay()
    {
        // Activates SceneControl.ChongZhi and hides this panel.
        SceneControl.ChongZhi.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Caches images by file name in persistentDataPath. A download and file write happen only when
    /// the file is absent. The local file is then always loaded through a file URL and wrapped in
    /// an Unlit/Transparent Colored material, and isLoading picks which static material receives
    /// it.
    /// </summary>
    private static IEnumerator DownLoadPic( string URL,string PicName,bool isLoading=false)
    {
        string path = Application.persistentDataPath + "/" + PicName;
        if (!File.Exists(path))
        {
            WWW www = new WWW(URL);
            yield return www;
            // On a download error nothing is written and the static material stays null.
            if (!string.IsNullOrEmpty(www.error))
            {
                www.Dispose();
                yield break;
            }
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                fs.Write(www.bytes, 0, www.bytes.Length);
                fs.Close();
            }
            www.Dispose();
        }

        WWW loaclURL = new WWW("file:///" + path);
        yield return loaclURL;
        Texture2D mTex = loaclURL.texture;
        // When no texture loads, the static material stays unset.
        if (mTex != null)
        {
            Material mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
            mMat.mainTexture = mTex;
            if (isLoading)
            {
                LoadingMaterial = mMat;
            }
            else
            {
                PicMaterial = mMat;
                // The background is applied only if a panel is currently enabled; otherwise the
                // next UpdateLabel uses the cached material.
                if (mInstance != null)
                {
                    mInstance.Background.material =PicMaterial;
                    // Resizes the widget to the texture's pixel size.
                    mInstance.Background.MakePixelPerfect();
                }
            }
        }
        loaclURL.Dispose();
    }
    public void SendHolidayIsOpen()
    {
        // Registers the handler right before sending, then sends activity_id. The reply arrives in
        // ActivityIsOpen.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "ActivityIsOpen", new Type[] { typeof(bool) });
        Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.ActivityIsOpen), activity_id);
    }
}
