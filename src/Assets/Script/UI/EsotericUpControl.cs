/*
 * Drives the esoteric upgrade panel. Each time it is enabled it fills the currency labels, the
 * item slots and the meditation area from client-side role and base data. Start registers
 * LevelUpEsoteric and Meditate as server-to-client handlers. The two meditation buttons send
 * service 137 with mode 1 or 2. Replies from the server write into role data and then redraw
 * through RefreshItems and RefreshDaZuo. The public labels and sprites arrays are read by fixed
 * index, so the order of their slots matters.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GameServer.Model;
using GameLib.GameService;
using GameLib.TimeControl;
using Client;

public class EsotericUpControl : MonoBehaviour
{

    /// <summary>
    /// Lazily built map from esoteric type to the slot control that shows that type.
    /// </summary>
    private Dictionary<int, EsotericUpItemControl> itemTypes;

    private Dictionary<int, EsotericUpItemControl> ItemTypes
    {
        get
        {
            if (itemTypes == null)
            {
                // Keys are esoteric types, not slot numbers: child Item3 shows type 5 and Item4
                // shows type 7. A type missing from this map never gets a slot.
                itemTypes = new Dictionary<int, EsotericUpItemControl>
                {
                    {1,transform.FindChild("Items/Item1").GetComponent<EsotericUpItemControl>()},
                    {2,transform.FindChild("Items/Item2").GetComponent<EsotericUpItemControl>()},
                    {5,transform.FindChild("Items/Item3").GetComponent<EsotericUpItemControl>()},
                    {7,transform.FindChild("Items/Item4").GetComponent<EsotericUpItemControl>()},
                };
            }
            return itemTypes;
        }
    }

    void OnEnable()
    {
        // Runs on every activation, so role data changed while the panel was hidden is shown
        // again.
        SetMoney();
        RefreshItems();
        RefreshDaZuo();
    }

    void Start()
    {
        // The name and parameter types passed here mirror the handler signatures: three ints for
        // LevelUpEsoteric and four for Meditate.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "LevelUpEsoteric", typeof(int), typeof(int), typeof(int));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "Meditate", typeof(int), typeof(int), typeof(int), typeof(int));
    }

    /// <summary>
    /// Takes every level-1 esoteric whose open level is at or below the role level. It keeps the id
    /// of each one whose type has no esoteric yet among the role's learned esoterics.
    /// </summary>
    public static void LearnEsoteric()
    {
        Base_Esoteric[] unLearnEsoterics = Client.GameFileData.BaseData.baseEsoterics.Where(c => c.esoteric_level == 1 && c.esoteric_open_level <= Client.GameRoleData.RoleData.roleInfo.role_level).ToArray();
        List<int> unLearnEsoericIds = new List<int>();
        for (int i = 0; i < unLearnEsoterics.Length; i++)
        {
            // Finds any role esoteric whose base row has the same type as candidate i. A null
            // result means no esoteric of that type is learned.
            Role_Esoteric unLearn = Client.GameRoleData.RoleData.roleEsoterics.FirstOrDefault(r => Client.GameFileData.BaseData.baseEsoterics.FirstOrDefault(b => b.esoteric_id == r.esoteric_id && b.esoteric_type == unLearnEsoterics[i].esoteric_type) != null);
            if (unLearn == null)
            {
                unLearnEsoericIds.Add(unLearnEsoterics[i].esoteric_id);
            }
        }
    }

    /// <summary>
    /// Reply to command 15, which the item upgrade button sends. A newId of zero or less changes
    /// nothing. Otherwise the first role esoteric with oldId takes newId and the role inner value
    /// takes newInner. If no entry has oldId, newInner is not stored either.
    /// </summary>
    [CommandID(15)]
    [MethodType(MethodTypeEnum.S2C)]
    public void LevelUpEsoteric(int oldId, int newId, int newInner)
    {
        if (newId > 0)
        {
            for (int j = 0; j < Client.GameRoleData.RoleData.roleEsoterics.Count; j++)
            {
                if (Client.GameRoleData.RoleData.roleEsoterics[j].esoteric_id == oldId)
                {
                    Client.GameRoleData.RoleData.roleEsoterics[j].esoteric_id = newId;
                    RefreshItems();
                    Client.GameRoleData.RoleData.roleInfo.role_inner=newInner;
                    RefreshDaZuo();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the gold, ingot and reputation values from role data and shows each through SwapNum.
    /// </summary>
    private void SetMoney()
    {
        UILabel goldValue = transform.FindChild("Money/Gold/Label").GetComponent<UILabel>();
        goldValue.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold);
        goldValue = transform.FindChild("Money/Ingot/Label").GetComponent<UILabel>();
        goldValue.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold_ingot);
        goldValue = transform.FindChild("Money/Reputation/Label").GetComponent<UILabel>();
        goldValue.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_reputation);
    }

    public void RefreshItems()
    {
        // A slot is hidden by scaling it to zero rather than deactivating it, so its object stays
        // active.
        foreach (var item in this.ItemTypes)
        {
            // Takes the first base row, in table order, of the slot's type that the role owns. For
            // example, if the role owns an id whose row has type 2, slot key 2 gets that row.
            Base_Esoteric esoteric = Client.GameFileData.BaseData.baseEsoterics.FirstOrDefault(b => Client.GameRoleData.RoleData.roleEsoterics.FirstOrDefault(r => r.esoteric_id == b.esoteric_id && b.esoteric_type == item.Key) != null);
            if (esoteric != null)
            {
                item.Value.transform.localScale = Vector3.one;
                item.Value.RefreshItem(esoteric);
            }
            else
            {
                item.Value.transform.localScale = Vector3.zero;
            }
        }
    }

    void OnCloseClick()
    {
        // Hides the whole tactics panel, not only this child.
        SceneControl.TacticsPanel.gameObject.SetActive(false);
    }

    public void RefreshDaZuo()
    {
        // The sprite name joins profession and sex, for example "3-1".
        sprites[0].spriteName = Client.GameRoleData.RoleData.roleInfo.role_profession + "-" + Client.GameRoleData.RoleData.roleInfo.role_sex;
        sprites[0].MakePixelPerfect();

        labels[0].text = Client.GameRoleData.RoleData.roleInfo.role_inner.ToString();
        // Remaining count is total_count from the VIP row for the role's VIP level with base_type
        // 29020, minus the used normal count. For example, a total of 5 with 2 used shows "3". A
        // matching row is expected.
        int count = Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.vip_level == Client.GameRoleData.RoleData.roleInfo.role_vip && c.base_type == 29020).total_count;
        labels[1].text =(count- Client.GameRoleData.RoleData.roleInfoOther.role_inner_normal_count).ToString();
        // Label 3 shows the base_value of row 37001. Labels 5 and 6 show the base_type and
        // base_value of row 37002. Label 2 is not written here.
        Base_Data data = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 37001);
        labels[3].text = data.base_value;
         count = Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.vip_level == Client.GameRoleData.RoleData.roleInfo.role_vip && c.base_type == 29021).total_count;
        labels[4].text = (count - Client.GameRoleData.RoleData.roleInfoOther.role_inner_high_count).ToString();
         data = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 37002);
        labels[5].text = data.base_type.ToString();
        labels[6].text = data.base_value;
    }

    private void ClickBtn0()
    {
        // The gate compares the displayed text, so RefreshDaZuo must have run first. Only the
        // exact text "0" blocks the click.
        if (labels[1].text =="0")
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("打坐次数不足，请明天再来", true);
            return;
        }
        Base_Data data = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 37001);
        // A non-empty result from doYouHaveMoney stops the click. The amount checked is the
        // base_type of row 37001.
        if (Client.GeneralFunction.doYouHaveMoney(14002, data.base_type) != string.Empty) { return; }
        // The animation starts at once, without waiting for the reply; PlayAni hides it when it
        // ends.
        Client.Env.TheU3DClient.BeginInvokeServiceService(137, new object[] { 1 });
        sprites[1].gameObject.SetActive(true);
        sprites[1].GetComponent<UISpriteAnimation>().Reset();
        StartCoroutine(PlayAni());
    }

    /// <summary>
    /// Same flow as ClickBtn0, but it uses labels[4], row 37002 and mode 2.
    /// </summary>
    void ClickBtn1()
    {
        if (labels[4].text=="0")
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("打坐次数不足，请明天再来", true);
            return;
        }
        Base_Data data = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 37002);
        if (Client.GeneralFunction.doYouHaveMoney(14002, data.base_type) != string.Empty) { return; }
        Client.Env.TheU3DClient.BeginInvokeServiceService(137, new object[] { 2});
        sprites[1].gameObject.SetActive(true);
        sprites[1].GetComponent<UISpriteAnimation>().Reset();
        StartCoroutine(PlayAni());
    }

    /// <summary>
    /// Reply to command 137. nType 1 stores nCount as the normal count and nType 2 as the high
    /// count. Any other nType updates neither count nor inner. A baoji above 1 plays Bao, which
    /// shows for example "×2", and spawns the CFX3 effect.
    /// </summary>
    [CommandID(137)]
    [MethodType(MethodTypeEnum.S2C)]
    public void Meditate(int nInner,int nCount,int baoji, int nType)
    {
        if (nType == 1)
        {
            Client.GameRoleData.RoleData.roleInfo.role_inner=nInner;
            Client.GameRoleData.RoleData.roleInfoOther.role_inner_normal_count=nCount;
            RefreshDaZuo();
        }else if (nType==2)
        {
            Client.GameRoleData.RoleData.roleInfo.role_inner=nInner;
            Client.GameRoleData.RoleData.roleInfoOther.role_inner_high_count = nCount;
            RefreshDaZuo();
        }
        if (baoji>1)
        {
            StartCoroutine(Bao(baoji));
            Spark("CFX3");
        }
    }

    /// <summary>
    /// Polls at each frame end until sprite 1's animation stops playing, then hides it.
    /// </summary>
    IEnumerator PlayAni()
    {
        while (sprites[1].GetComponent<UISpriteAnimation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        sprites[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows Bao1, then after 0.5 s sets Bao2's sprite to "×" plus the value. It grows Bao2's fill
    /// by 0.05 a frame, about 20 frames to reach 1. After 1 s it hides Bao1 and resets the fill to
    /// 0, leaving Bao2 active but empty.
    /// </summary>
    IEnumerator Bao(int retValue)
    {
        transform.FindChild("Middle/Bao1").gameObject.SetActive(true);
        transform.FindChild("Middle/Bao1").GetComponent<UISpriteAnimation>().Reset();
        yield return new WaitForSeconds(0.5f);
        transform.FindChild("Middle/Bao2").GetComponent<UISprite>().spriteName = "×" + retValue;
        float number = 0;
        while (number < 1)
        {
            number += 0.05f;
            transform.FindChild("Middle/Bao2").GetComponent<UISprite>().fillAmount = number;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1);
        transform.FindChild("Middle/Bao1").gameObject.SetActive(false);
        transform.FindChild("Middle/Bao2").GetComponent<UISprite>().fillAmount = 0;
    }
    /// <summary>
    /// Indices used: 0 inner, 1 normal remaining, 3 normal cost, 4 high remaining, 5 and 6 high
    /// cost.
    /// </summary>
    public UILabel[] labels;
    /// <summary>
    /// Index 0 is the profession and sex portrait; index 1 is the meditation animation.
    /// </summary>
    public UISprite[] sprites;
    /// <summary>
    /// Loads the prefab "Animal/" plus str from Resources and places it under Middle at a fixed
    /// position and scale. It is not destroyed here.
    /// </summary>
    private void Spark(string str)
    {
        GameObject go = (GameObject)GameObject.Instantiate((Resources.Load("Animal/" + str, typeof(GameObject)) as GameObject));
        go.transform.parent = transform.FindChild("Middle");
        go.transform.localPosition = new Vector3(70, -83, -100);
        go.transform.localScale = new Vector3(100, 100, 1);

    }
}
