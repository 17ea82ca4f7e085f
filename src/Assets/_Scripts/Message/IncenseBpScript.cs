/*
 * Runs the union incense panel, offering three options taken from the first three rows of
 * baseUnionIncenses. OnEnable writes each option's name, reputation gain, cost and wealth gain.
 * The GetUnionIncenseLog reply sets whether offering is allowed and lists the recent offerings.
 * Clicking an option checks funds and sends the offering. A successful reply requests the log
 * again and plays the fade on sprites[3], and closing the panel asks the server for fresh union
 * info.
 */
using UnityEngine;
using Client;
using GameServer.Model;
using System.Linq;
using GameLib;
using GameLib.GameService;
using System.Collections.Generic;
using GameServer.ShareModel;
using System;

public class IncenseBpScript : MonoBehaviour {

    bool canIncense;
    public UILabel[] labels;
    public UISprite[] sprites;
    public Collider[] colliders;
    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetUnionIncenseLog", new Type[] { typeof(bool), typeof(List<Role_Union_Incense_Log>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnionIncense", new Type[] { typeof(bool) });
    }

    void OnEnable()
    {
        // Labels come in groups of four per option, so option i uses labels[i*4] to labels[i*4+3].
        // Option 2 uses labels 8 to 11, leaving labels[12] for the log and 13 to 15 for
        // SetIncense.
        for (int i = 0; i < 3; i++)
        {
            Base_Union_Incense baseUnionIncense = GameFileData.BaseData.baseUnionIncenses[i];
            labels[i * 4].text = baseUnionIncense.incense_name;
            labels[i * 4 + 1].text = "声望+" + baseUnionIncense.get_reputation;
            labels[i * 4 + 2].text = "消耗" + Client.CommonMethod.SwapNum(baseUnionIncense.cost_value);

            // A cost_type of 14001 picks the first currency word, and any other value picks the
            // second.
            labels[i * 4 + 2].text += baseUnionIncense.cost_type == 14001 ? "金币" : "元宝";

            labels[i * 4 + 3].text = "帮贡+" + baseUnionIncense.get_weath;
        }
    }

    [CommandID(GameServerType.GetUnionIncenseLog)]
    [MethodType(MethodTypeEnum.Read)]
    public void GetUnionIncenseLog(bool mCanIncense, List<Role_Union_Incense_Log> mRoleUnionIncenseLog)
    {
        SetIncense(mCanIncense);

        // The log text is rebuilt from scratch on each reply, one line per entry in list order.
        labels[12].text = string.Empty;

        foreach (var item in mRoleUnionIncenseLog)
        {
            TimeSpan timeSpan = DateTime.Now - item.time;

            Base_Union_Incense baseUnionIncense = GameFileData.BaseData.baseUnionIncenses.FirstOrDefault(c => c.incense_id == item.incense_id);

            // Only the largest nonzero unit is shown. 1 day 5 hours shows as days, 3 hours 20
            // minutes shows as hours, and anything under a minute still reads as one minute.
            if (timeSpan.Days > 0)
            {
                labels[12].text += timeSpan.Days + "天";
            }
            else if (timeSpan.Hours > 0)
            {
                labels[12].text += timeSpan.Hours + "小时";
            }
            else if (timeSpan.Minutes > 0)
            {
                labels[12].text += timeSpan.Minutes + "分钟";
            }
            else
            {
                labels[12].text += "1分钟";
            }
            labels[12].text += "前[fecb65]" + item.role_name + "[-]上了" + baseUnionIncense.incense_name + "，获得" + item.get_reputation + "声望和帮贡\n";
        }
    }

    void ClickClose()
    {
        gameObject.SetActive(false);

        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetUnionInfo);
    }

    void ClickItem0()
    {
        SendIncense(0);

        // Each option moves sprites[3] to its own x offset (-295, 0 or 295), the position it holds
        // when PlayAniYan later shows it.
        sprites[3].transform.localPosition = new Vector3(-295, 0, 0);
    }

    void ClickItem1()
    {
        SendIncense(1);

        sprites[3].transform.localPosition = new Vector3(0, 0, 0);
    }

    void ClickItem2()
    {
        SendIncense(2);

        sprites[3].transform.localPosition = new Vector3(295, 0, 0);
    }

    void SendIncense(int mIndex)
    {
        Base_Union_Incense temp = GameFileData.BaseData.baseUnionIncenses[mIndex];

        // A nonempty result from doYouHaveMoney means the role cannot pay, and nothing is sent.
        if (Client.GeneralFunction.doYouHaveMoney(temp.cost_type, temp.cost_value) != string.Empty)
        {
            return;
        }

        if (!canIncense)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日已上香");
        }

        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.UnionIncense, temp.incense_id);
    }

    void PlayAniYan()
    {
        sprites[3].gameObject.SetActive(true);

        // The tween is reset before playing, so every successful offering restarts the fade from
        // its beginning.
        sprites[3].GetComponent<TweenAlpha>().Reset();
        sprites[3].GetComponent<TweenAlpha>().Play(true);
    }

    void PlayAniYanEnd()
    {
        sprites[3].gameObject.SetActive(false);
    }

    [CommandID(GameServerType.UnionIncense)]
    [MethodType(MethodTypeEnum.Read)]
    public void UnionIncense(bool mSuccess)
    {
        if (mSuccess)
        {
            // On success the log is requested again with the argument 9, and that reply in turn
            // refreshes canIncense and the list.
            Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetUnionIncenseLog, 9);

            PlayAniYan();
        }
    }

    void SetIncense(bool mCanIncense)
    {
        // canIncense is stored for SendIncense. When it is false, the three option sprites turn
        // black, their colliders stop taking clicks, and labels 13 to 15 switch to white text with
        // a black effect.
        canIncense = mCanIncense;

        if (canIncense)
        {
            sprites[0].color = Color.white;
            sprites[1].color = Color.white;
            sprites[2].color = Color.white;

            colliders[0].enabled = true;
            colliders[1].enabled = true;
            colliders[2].enabled = true;

            labels[13].color = new Color32(249, 225, 150, 255);
            labels[13].effectColor = new Color32(133, 73, 0, 255);

            labels[14].color = new Color32(249, 225, 150, 255);
            labels[14].effectColor = new Color32(133, 73, 0, 255);

            labels[15].color =new Color32(249, 225, 150, 255);
            labels[15].effectColor = new Color32(133, 73, 0, 255);
        }
        else
        {
            sprites[0].color = Color.black ;
            sprites[1].color = Color.black ;
            sprites[2].color = Color.black;

            colliders[0].enabled = false;
            colliders[1].enabled = false;
            colliders[2].enabled = false;

            labels[13].color = Color.white ;
            labels[13].effectColor = Color.black ;

            labels[14].color =  Color.white ;
            labels[14].effectColor =  Color.black ;

            labels[15].color =  Color.white ;
            labels[15].effectColor =  Color.black ;
        }
    }



}
