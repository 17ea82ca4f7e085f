/*
 * Runs the union donation panel for two currencies: inputs[0] with the gold handlers and inputs[1]
 * with the ingot handlers. Typed text is filtered to digits on submit. Each click handler checks
 * the role's funds and the day's remaining allowance, taken from the Base_Union row for the
 * union's level, before sending the donation request. The server reply replaces the stored record
 * of unionMembers[0], and SetRemainingDonate redraws both remaining amounts from it. Closing the
 * panel asks the server for fresh union info.
 */
using UnityEngine;
using System.Text;
using Client;
using GameLib;
using GameLib.GameService;
using GameServer.ShareModel;
using System.Linq;
using GameServer.Model;

public class DonateBpScript : MonoBehaviour {

    public UIInput[] inputs;
    public UILabel[] labels;

    void OnEnable()
    {
        SetRemainingDonate();
    }

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnionDonate", new System.Type[] { typeof(Role_Union_Member) });
    }

    void OnSubmit0(string mStr)
    {
        StringBuilder sb = new StringBuilder();

        char myChar;
        foreach (var item in mStr)
        {
            myChar = item;
            // Every non-digit is dropped, and a zero is kept only after another digit is already
            // in the buffer, so "a0120" becomes "120".
            if (sb.Length == 0 && myChar > '0' && myChar <= '9' || sb.Length > 0 && myChar >= '0' && myChar <= '9')
            {
                sb.Insert(sb.Length, myChar);
            }
        }
        // Four or more digits keep their length with the last three set to zero, rounding down to
        // a multiple of 1000, so "2567" becomes "2000". Three or fewer digits clear the field and
        // show the minimum message.
        if (sb.Length >3)
        {
            sb[sb.Length - 1] = '0';
            sb[sb.Length - 2] = '0';
            sb[sb.Length - 3] = '0';

            inputs[0].text = sb.ToString();
        }
        else
        {
            inputs[0].text = string.Empty;
            //最低捐献
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("捐献金币不能低于1000");

        }
    }

    void OnSubmit1(string mStr)
    {
        StringBuilder sb = new StringBuilder();

        char myChar;
        foreach (var item in mStr)
        {
            myChar = item;
            if (sb.Length == 0 && myChar > '0' && myChar <= '9' || sb.Length > 0 && myChar >= '0' && myChar <= '9')
            {
                sb.Insert(sb.Length, myChar);
            }
        }

        // The ingot field gets the same digit filter, but no rounding and no minimum.
        inputs[1].text = sb.ToString();
    }

    void ClickBtn0()
    {
        int num;

        // Empty or non-numeric text fails TryParse, and the click then does nothing.
        if (int.TryParse(inputs[0].text, out num))
        {
            //检测玩家是否有足够的金币
            if (Client.GeneralFunction.doYouHaveMoney(14001, num) != string.Empty)
            {
                return;
            }

            Base_Union baseUnion = Client.GameFileData.BaseData.baseUnions.FirstOrDefault(c => c.union_level_id == MyBpInfo.roleUnion.union_level_id);

            // The remaining gold allowance is the level's donate_gold cap minus what this member
            // has already given. With a cap of 10000 and 3000 given, any amount above 7000 is
            // refused.
            int num1 = baseUnion.donate_gold - MyBpInfo.unionMembers[0].role_union_member.union_donate_gold;

            if (num > num1)
            {
                //捐献金币总金额不能超过上限
                
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日捐献金币总金额不能超过上限");
                return;
            }


            Env.TheU3DClient.BeginInvokeServiceService(GameServerType.UnionDonate, GameValueType.VALUE_MONEY_GOLD, num);
        }

    }

    void ClickBtn1()
    {
        int num;
        if (int.TryParse(inputs[1].text, out num))
        {
            //检测玩家是否有足够的元宝
            if (Client.GeneralFunction.doYouHaveMoney(14002, num) != string.Empty)
            {
                return;
            }

            Base_Union baseUnion = Client.GameFileData.BaseData.baseUnions.FirstOrDefault(c => c.union_level_id == MyBpInfo.roleUnion.union_level_id);

            // Same allowance rule as gold, using the ingot cap and the ingot total already
            // donated.
            int num1 = baseUnion.donate_gold_ingot - MyBpInfo.unionMembers[0].role_union_member.union_donate_gold_ingot;

            if (num > num1)
            {
                //捐献元宝总金额不能超过上限
                
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日捐献元宝总金额不能超过上限");

                return;
            }


            Env.TheU3DClient.BeginInvokeServiceService(GameServerType.UnionDonate, GameValueType.VALUE_MONEY_INGOT, num);
        }
    }

    [CommandID(GameServerType.UnionDonate)]
    [MethodType(MethodTypeEnum.Read)]
    public void UnionDonate(Role_Union_Member mRoleUnionMember)
    {
        // A null reply leaves the stored member record and both labels unchanged.
        if (mRoleUnionMember != null)
        {
            MyBpInfo.unionMembers[0].role_union_member = mRoleUnionMember;

            SetRemainingDonate();
        }
    }

    void SetRemainingDonate()
    {
        Base_Union baseUnion = Client.GameFileData.BaseData.baseUnions.FirstOrDefault(c => c.union_level_id == MyBpInfo.roleUnion.union_level_id);
        // Both amounts are recomputed from the stored record each time, so they follow whatever
        // the last reply wrote into unionMembers[0].
        int num1 = baseUnion.donate_gold - MyBpInfo.unionMembers[0].role_union_member.union_donate_gold;
        int num2 = baseUnion.donate_gold_ingot - MyBpInfo.unionMembers[0].role_union_member.union_donate_gold_ingot;

        labels[0].text = "今日还能捐献" + CommonMethod.SwapNum(num1) + "金币";
        labels[1].text = "今日还能捐献" + CommonMethod.SwapNum(num2) + "元宝";
    }

    void ClickClose()
    {
        gameObject.SetActive(false);
        //重新刷新帮派信息
        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetUnionInfo);
    }
}
