/*
 * Shows one esoteric slot. RefreshItem writes the level, the current and next effect, the upgrade
 * cost and the button state. It follows the row's next_id chain, limited by the level cap parsed
 * from base data row 1001 and by each level's open level against the role level. An upgrade click
 * checks the button, money and inner, then sends command 15 with the id and the isMax flag. When
 * isMax is true, the cost labels sum every consecutive level the role can reach.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using GameServer.Model;
using GameServer.ShareModel;


public class EsotericUpItemControl : MonoBehaviour
{

    /// <summary>
    /// Set at the end of RefreshItem and sent with the upgrade request.
    /// </summary>
    private int esotericId;

    /// <summary>
    /// Percent types reuse the flat names. Values are looked up by casting esoteric_type to
    /// AttributeType, and a type missing here makes the indexer throw.
    /// </summary>
    public static readonly Dictionary<AttributeType, string> attributeName = new Dictionary<AttributeType, string>
    {
        { AttributeType.ATTRIBUTE_ATC,"攻击"}, 
        { AttributeType.ATTRIBUTE_DEF,"防御"}, 
        { AttributeType.ATTRIBUTE_HP,"生命"}, 
        { AttributeType.ATTRIBUTE_SPD,"速度"}, 
        { AttributeType.ATTRIBUTE_CRI,"暴击"}, 
        { AttributeType.ATTRIBUTE_AGL,"闪避"}, 
        { AttributeType.ATTRIBUTE_TGN,"韧性"}, 
        { AttributeType.ATTRIBUTE_HIT,"命中"},
        { AttributeType.ATTRIBUTE_PERCENT_ATC,"攻击"}, 
        { AttributeType.ATTRIBUTE_PERCENT_DEF,"防御"}, 
        { AttributeType.ATTRIBUTE_PERCENT_HP,"生命"}, 
        { AttributeType.ATTRIBUTE_PERCENT_SPD,"速度"}, 
    };

    /// <summary>
    /// Set by RefreshItem; read by the click handler and by both SetUpgradeMoney overloads.
    /// </summary>
    private Base_Esoteric baseEsoteric;

    public void RefreshItem(Base_Esoteric mBaseEsoteric)
    {
        baseEsoteric = mBaseEsoteric;
        UILabel curLabel = transform.FindChild("Label_Level").GetComponent<UILabel>();
        curLabel.text ="LV"+mBaseEsoteric.esoteric_level ;
        UILabel nextLabel1 = transform.FindChild("Label_Next1").GetComponent<UILabel>();
        UILabel currentLabel = transform.FindChild("Label_Effict1").GetComponent<UILabel>();
        UILabel nextLabel2= transform.FindChild("Label_Effict2").GetComponent<UILabel>();
        transform.FindChild("Btn_UP").GetComponent<UIImageButton>().releCol = false;
        // For example, effect 50 with type ATTRIBUTE_ATC shows "+50攻击".
        currentLabel.text = "+" + mBaseEsoteric.esoteric_effect + attributeName[(AttributeType)mBaseEsoteric.esoteric_type];
        Base_Esoteric next = Client.GameFileData.BaseData.baseEsoterics.FirstOrDefault(c => c.esoteric_id == mBaseEsoteric.esoteric_next_id);
        // Called before the branch below. Under isMax it may write Label_Next1 and Label_Effict2,
        // but the branch then overwrites them with the single next level, so only the price labels
        // keep the isMax totals.
        SetUpgradeMoney(next);
        if (next != null)
        {
            // The cap is base_value of row 1001 parsed as int. A next level above the cap, or no
            // next row, empties both labels and disables the button.
            if (next.esoteric_level <= int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 1001).base_value))
            {
                transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled =true;
                nextLabel1.text = next.esoteric_level.ToString();
                // The next level exists but the role is below its open level, so the level shows
                // red and the button is disabled.
                if (next.esoteric_open_level > Client.GameRoleData.RoleData.roleInfo.role_level)
                {
                    transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;
                    nextLabel1.color = Color.red;
                }
                else
                {
                    transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = true;
                    // RGB 249, 228, 146 scaled to the 0–1 range.
                    nextLabel1.color = new Color(249.0f/255,228.0f/255,146.0f/255);
                }
                nextLabel2.text = "+" + next.esoteric_effect + attributeName[(AttributeType)next.esoteric_type];
            }
            else
            {
                nextLabel1.text = string.Empty;
                nextLabel2.text = string.Empty;
                transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;
            }
        }
        else
        {
            nextLabel1.text = string.Empty;
            nextLabel2.text = string.Empty;
            transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;
        }
        // Assigned last; it is the id sent on the next upgrade click.
        this.esotericId = mBaseEsoteric.esoteric_id;
    }

    private bool isFirst = true;
    /// <summary>
    /// The first read returns the checkbox's startsChecked and later reads return isChecked. The
    /// first read normally happens inside the first RefreshItem through SetUpgradeMoney.
    /// </summary>
    private bool isMax
    {
        get
        {
            if (isFirst)
            {
                isFirst = false;
                return this.transform.GetComponentInChildren<UICheckbox>().startsChecked;
            }
            return this.transform.GetComponentInChildren<UICheckbox>().isChecked;
        }
    }

    private void OnUpgradeBtnClick(GameObject go)
    {
        // Checks run in order: button state, then money, then inner. Any failure returns before
        // the request is sent.
        if (go.GetComponent<UIImageButton>().isEnabled==false) { return; }
        // Money type and amount come from the current row, the cost of one step, even when isMax
        // is set.
        if (baseEsoteric != null && Client.GeneralFunction.doYouHaveMoney(baseEsoteric.esoteric_up_money_type, baseEsoteric.esoteric_up_money) != string.Empty) { return; }
        if (baseEsoteric.esoteric_up_inner>Client.GameRoleData.RoleData.roleInfo.role_inner)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("内力不足,打坐可回复内力", true);
            return;
        }

        // The level change arrives later through EsotericUpControl.LevelUpEsoteric.
        Client.Env.TheU3DClient.BeginInvokeServiceService(15, new object[] { esotericId, isMax });

        Transform top = transform.FindChild("Effect_UP");
        GameObject particle = Instantiate(Resources.Load("Common/Particles/ring 15")) as GameObject;
        particle.transform.parent = top;
        particle.transform.localPosition = new Vector3(0, 0, -10);
        particle.transform.localScale = new Vector3(30, 30, 30);
        // The ring effect is destroyed after 2 s.
        Destroy(particle, 2);



    }


    #region 花费的钱显示
    /// <summary>
    /// Derives the next row again from the stored baseEsoteric and delegates to the overload.
    /// </summary>
    private void SetUpgradeMoney()
    {
        Base_Esoteric next = Client.GameFileData.BaseData.baseEsoterics.FirstOrDefault(c => c.esoteric_id == this.baseEsoteric.esoteric_next_id);
        SetUpgradeMoney(next);
    }

    private void SetUpgradeMoney(Base_Esoteric nextEsoteric)
    {
        UILabel nextLabel = transform.FindChild("Label_Price1").GetComponent<UILabel>();
        UILabel nextLabel1 = transform.FindChild("Label_Price2").GetComponent<UILabel>();
        // With no next row, or a next row above the level cap, both price labels are cleared.
        if (nextEsoteric == null || nextEsoteric.esoteric_level > int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 1001).base_value))
        {
            nextLabel.text = string.Empty;
            nextLabel1.text = string.Empty;
            return;
        }
        Base_Esoteric curEsoteric = this.baseEsoteric;

        int NeiliNum = 0;
        int GoldNum = 0;
        int IngotNum = 0;
        // The cost of moving from a row to its next is stored on the row itself, so the first step
        // adds the current row's costs.
        SetMoney(curEsoteric, ref NeiliNum, ref GoldNum, ref IngotNum);

        // Trace: current L3, with L4 and L5 open and L6 locked. First L3's costs are added. The
        // loop moves to L4, sees L5 allowed and adds L4's costs. It moves to L5, sees L6 blocked,
        // adds nothing and stops. The totals are L3 plus L4, and the target shown is L5.
        if (isMax)
        {
            int maxLevel = int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 1001).base_value);
            while (nextEsoteric != null && nextEsoteric.esoteric_open_level <= Client.GameRoleData.RoleData.roleInfo.role_level && nextEsoteric.esoteric_level <= maxLevel)
            {
                curEsoteric = nextEsoteric;
                nextEsoteric = Client.GameFileData.BaseData.baseEsoterics.FirstOrDefault(c => c.esoteric_id == curEsoteric.esoteric_next_id);
                if (nextEsoteric != null && nextEsoteric.esoteric_open_level <= Client.GameRoleData.RoleData.roleInfo.role_level && nextEsoteric.esoteric_level <= maxLevel)
                {
                    SetMoney(curEsoteric, ref NeiliNum, ref GoldNum, ref IngotNum);
                }
            }
        }
        // Without isMax, cur is still the current row, so its own level and effect are written
        // here.
        transform.FindChild("Label_Next1").GetComponent<UILabel>().text = curEsoteric.esoteric_level.ToString();
        transform.FindChild("Label_Effict2").GetComponent<UILabel>().text = "+" + curEsoteric.esoteric_effect + attributeName[(AttributeType)curEsoteric.esoteric_type];
        // Label_Price1 is left unchanged when the inner total is zero.
        if (NeiliNum > 0)
        {
            nextLabel.text = NeiliNum + "内力";
        }
        if (IngotNum > 0)
        {
            nextLabel1.text = IngotNum + "元宝";
        }
        else
        {
            nextLabel1.text = string.Empty;
        }
        // Gold is appended after any ingot text in Label_Price2.
        if (GoldNum > 0)
        {
            nextLabel1.text = nextLabel1.text + GoldNum + "金币";
        }
    }

    /// <summary>
    /// Adds a row's step costs to the running totals. Money type 14001 counts as gold; every other
    /// type counts as ingot.
    /// </summary>
    private void SetMoney(Base_Esoteric mEsoteric, ref int mNeili, ref int mGold, ref int mIngot)
    {
        mNeili += mEsoteric.esoteric_up_inner;
        if (mEsoteric.esoteric_up_money_type==14001)
        {
            mGold += mEsoteric.esoteric_up_money;
        }else
        {
            mIngot += mEsoteric.esoteric_up_money;
        }
    }
    #endregion

}
