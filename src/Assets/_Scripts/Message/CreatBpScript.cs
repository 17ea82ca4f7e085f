/*
 * Runs the union creation panel. Start reads the price row and a remarks row from the Base_Data
 * table, and OnSubmit keeps the typed name. ClickBtn sends the create request only when the money
 * check passes and a name is set. A successful reply hides the parent panel and asks the server
 * for union info.
 */
using UnityEngine;
using Client;
using System.Linq;
using GameServer.Model;
using GameLib;
using GameLib.GameService;
using GameServer.ShareModel;

public class CreatBpScript : MonoBehaviour {

    public UISprite[] sprites;
    public UILabel[] labels;

    string bpName;
    Base_Data priceData;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "CreateUnion", new System.Type[] { typeof(bool) });
        priceData = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 39101);

        labels[0].text = CommonMethod.SwapNum(int.Parse(priceData.base_value));

        // A base_type of 14001 picks the first currency sprite, and any other base_type uses the
        // other sprite.
        if (priceData.base_type == 14001)
        {
            sprites[0].spriteName = "_0052_jinbi";
        }
        else
        {
            sprites[0].spriteName = "_0018_yuanbao";
        }

        Base_Data temp = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 39102);

        labels[1].text = temp.base_remarks;

    }
    
    void OnSubmit(string inputString)
    {
        bpName = inputString;

    }

    void ClickBtn()
    {
        // doYouHaveMoney returns an empty string when the role can pay, and any other result stops
        // the request here.
        if (Client.GeneralFunction.doYouHaveMoney(priceData.base_type, int.Parse(priceData.base_value)) != string.Empty)
        {
            return;
        }

        if (string.IsNullOrEmpty(bpName))
        {
            //请输入帮派名

            return;
        }

        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.CreateUnion, bpName);
    }

    [CommandID(GameServerType.CreateUnion)]
    [MethodType(MethodTypeEnum.Read)]
    public void CreateUnion(bool sucess)
    {
        if (sucess)
        {
            transform.parent.gameObject.SetActive(false);
            Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetUnionInfo);
        }
    }

    void ClickBtnClose()
    {
        transform.parent.parent.gameObject.SetActive(false);
    }
}
