/*
 * Runs the gossip window. It lists unequipped gossips, shows those equipped by the selected owner
 * with their summed stats and any set bonus, and builds one toggle button per baby. gossip_state
 * marks where a gossip is: -1 means unequipped, and otherwise it holds the owner ID, where 0 is
 * the player character. Server replies arrive through the four methods registered in Awake. Each
 * reply swaps entries in RoleData.roleGossips by role_gossip_id and then redraws the affected
 * panels. mInstance and RoleBabyID are how GossipObject slots reach the current owner.
 */
using Client;
using GameLib.GameService;
using GameServer.Model;
using static Client.GameRoleData;
using System.Linq;
using UnityEngine;

//天赋
public class GossipController : MonoBehaviour
{
    /// <summary>
    /// Non-null only between OnEnable and OnDisable, and GossipObject uses it to reach the
    /// controller.
    /// </summary>
    public static GossipController mInstance;
    /// <summary>
    /// Set by GossipObject.OnClick to the slot most recently clicked.
    /// </summary>
    public GossipObject CurrGossip;

    public GameObject prefab;
    private int roleBabyID;
    /// <summary>
    /// 0 selects the player character and any other value selects a baby by role_baby_id. Assigning
    /// it redraws the equipped panel.
    /// </summary>
    public int RoleBabyID
    {
        get { return roleBabyID; }
        set
        {
            roleBabyID = value;
            UpdateEquipGossip();
        }
    }

    public UISprite PlayerIcon;
    public UILabel BaseArrtibute, SuitArrtibute;

    public Transform GossipList;
    public Transform EquipGossipList;

    public TreasureController treasureController;

    private void Awake()
    {
        // Registration is by method name and parameter types, so these must keep matching the
        // public handlers below.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetTreasureInfo", new System.Type[] { typeof(Role_Treasure) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "Indiana", new System.Type[] { typeof(Role_Treasure), typeof(Role_Gossip) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SellGossip", new System.Type[] { typeof(Role_Gossip) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UseGossip", new System.Type[] { typeof(Role_Gossip), typeof(Role_Gossip) });
    }

    private void OnEnable()
    {
        mInstance = this;
        // Each opening resets the selection to the player and ticks the Character toggle to match.
        RoleBabyID = 0;
        transform.FindChild("Buttons/Character").GetComponent<UICheckbox>().Set(true);
        UpdateRoleBaby();
        UpdateGossip();
    }

    private void OnDisable()
    {
        mInstance = null;
        //销毁自动生成的宝宝按钮
        Transform t = transform.FindChild("Buttons/Babys");
        // Generated baby buttons are destroyed so the next OnEnable rebuilds them from the current
        // baby list.
        for (int i = 0; i < t.childCount; i++)
        {
            Destroy(t.GetChild(i).gameObject);
        }
    }

    #region 请求服务器

    //获取宝箱信息
    [CommandID((int)GPCommand.Role_GetTreasureInfo), MethodType(MethodTypeEnum.Query)]
    public void GetTreasureInfo(Role_Treasure data)
    {
        treasureController.RoleData = data;
    }

    //夺宝
    [CommandID((int)GPCommand.Role_Indiana), MethodType(MethodTypeEnum.Query)]
    public void Indiana(Role_Treasure treasureData, Role_Gossip data)
    {
        // The old entry with the same ID is removed and the server copy is appended. The updated
        // gossip therefore moves to the end of the list, which changes its slot order in
        // UpdateGossip.
        Role_Gossip rg = RoleData.roleGossips.FirstOrDefault(c => c.role_gossip_id == data.role_gossip_id);
        RoleData.roleGossips.Remove(rg);
        RoleData.roleGossips.Add(data);
        UpdateGossip();
        treasureController.RoleData = treasureData;
    }

    //出售
    [CommandID((int)GPCommand.Role_SellGossip), MethodType(MethodTypeEnum.Query)]
    public void SellGossip(Role_Gossip data)
    {
        if (data == null)
            return;
        Role_Gossip rg = RoleData.roleGossips.FirstOrDefault(c => c.role_gossip_id == data.role_gossip_id);
        RoleData.roleGossips.Remove(rg);
        RoleData.roleGossips.Add(data);
        UpdateGossip();
    }

    //使用
    [CommandID((int)GPCommand.Role_UseGossip), MethodType(MethodTypeEnum.Query)]
    public void UseGossip(Role_Gossip oldGossip, Role_Gossip newGossip)
    {
        // Each side is applied only when non-null.
        if (newGossip != null)
        {
            Role_Gossip rg = RoleData.roleGossips.FirstOrDefault(c => c.role_gossip_id == newGossip.role_gossip_id);
            RoleData.roleGossips.Remove(rg);
            RoleData.roleGossips.Add(newGossip);
        }
        if (oldGossip != null)
        {
            Role_Gossip rg = RoleData.roleGossips.FirstOrDefault(c => c.role_gossip_id == oldGossip.role_gossip_id);
            RoleData.roleGossips.Remove(rg);
            RoleData.roleGossips.Add(oldGossip);
        }
        // Both panels are redrawn because a gossip moves between the bag list and the equipped
        // slots.
        UpdateEquipGossip();
        UpdateGossip();
    }
    #endregion

    //更新已装备的天赋
    private void UpdateEquipGossip()
    {
        // Keeps gossips whose state equals the current owner ID, and state -999 is always
        // excluded.
        System.Collections.Generic.List<Role_Gossip> ls = RoleData.roleGossips.Where(c => c.gossip_state != -999 && c.gossip_state == RoleBabyID).ToList();

        BaseArrtibute.text = string.Empty;
        SuitArrtibute.text = string.Empty;

        float hp = 0, atk = 0, def = 0, spd = 0, cri = 0, agl = 0, hit = 0, tgn = 0;
        // A set is possible only when the equipped count equals the number of equip slots, and
        // every item must then share the same type and quality.
        bool suit = ls.Count == EquipGossipList.childCount;
        //相同则成套
        int type = -1, gradation = -1;
        // Every slot is cleared first, so slots with no matching gossip end up empty.
        for (int i = 0; i < EquipGossipList.childCount; i++)
        {
            EquipGossipList.GetChild(i).GetComponent<GossipObject>().RoleGossip = null;
        }
        foreach (var item in ls)
        {
            Base_Gossip baseGossip = Client.GameFileData.BaseData.baseGossips.FirstOrDefault(c => c.gossip_id == item.gossip_id);
            // Items with gossip_pos 0 fill no slot and add no stats, yet they still take part in
            // the type and quality check.
            if (baseGossip.gossip_pos != 0)//不是成品
            {
                // Each slot child is named after its position number.
                EquipGossipList.FindChild(baseGossip.gossip_pos.ToString()).GetComponent<GossipObject>().RoleGossip = item;
                hp += baseGossip.gossip_HP;
                atk += baseGossip.gossip_ATC;
                def += baseGossip.gossip_DEF;
                spd += baseGossip.gossip_SPD;
                cri += baseGossip.gossip_CRI;
                agl += baseGossip.gossip_AGL;
                hit += baseGossip.gossip_HIT;
                tgn += baseGossip.gossip_TGN;
            }
            if (type < 0)
            {
                type = baseGossip.gossip_type;
            }
            else if (suit && type != baseGossip.gossip_type)
            {
                suit = false;
            }
            if (gradation < 0)
            {
                gradation = baseGossip.gossip_quality;
            }
            else if (suit && gradation != baseGossip.gossip_quality)
            {
                suit = false;
            }
        }
        UpdateArrtibute(BaseArrtibute, hp, atk, def, spd, cri, agl, hit, tgn);
        if (suit)
        {
            // Example: with four slots holding four items of type 3 and quality 2, the bonus
            // record is the one with position 0, type 3 and quality 2.
            Base_Gossip baseGossip = Client.GameFileData.BaseData.baseGossips.FirstOrDefault(c => c.gossip_pos == 0 && c.gossip_type == type && c.gossip_quality == gradation);
            UpdateArrtibute(SuitArrtibute, baseGossip.gossip_HP, baseGossip.gossip_ATC, baseGossip.gossip_DEF, baseGossip.gossip_SPD, baseGossip.gossip_CRI, baseGossip.gossip_AGL, baseGossip.gossip_HIT, baseGossip.gossip_TGN);
        }
    }
    //更新天赋
    private void UpdateGossip()
    {
        // Unequipped gossips fill slots Gossip00, Gossip01 and so on in list order, and extra
        // slots are cleared.
        System.Collections.Generic.List<Role_Gossip> ls = RoleData.roleGossips.Where(c => c.gossip_state == -1).ToList();
        for (int i = 0; i < GossipList.childCount; i++)
        {
            Transform child = GossipList.FindChild("Gossip" + i.ToString("00"));
            if (i < ls.Count)
            {
                child.GetComponent<GossipObject>().RoleGossip = ls[i];
            }
            else
            {
                child.GetComponent<GossipObject>().RoleGossip = null;
            }
        }
    }

    private void UpdateRoleBaby()
    {
        // A worn fashion item changes the portrait through its equip_type_id.
        if (RoleData.roleInfo.role_equip_fashion > 0)
        {
            Role_Equipment re = RoleData.roleEquipments.Find(c => c.role_equip_id == RoleData.roleInfo.role_equip_fashion);
            CommonMethod.SetSprite((GameDataType)RoleData.roleInfo.role_profession, RoleData.roleInfo.role_sex, PlayerIcon, re.equip_type_id);
        }
        else
        {
            CommonMethod.SetSprite((GameDataType)RoleData.roleInfo.role_profession, RoleData.roleInfo.role_sex, PlayerIcon);
        }

        //为列表塞入属性
        System.Collections.Generic.List<Role_Baby> babys = new System.Collections.Generic.List<Role_Baby>();
        //优先添加队伍中的宝宝
        for (int i = 0; i < RoleData.babyFormation.Count; i++)
        {
            // Babies in the formation come first in formation order, then the remaining ones
            // follow without duplicates.
            Role_Baby rb = RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == RoleData.babyFormation[i].nBabyID);
            babys.Add(rb);
        }
        //再将背包中的宝宝
        foreach (var rb in RoleData.roleBabys)
        {
            if (!CommonMethod.Contains(RoleData.babyFormation, c => c.nBabyID == rb.role_baby_id))
            {
                babys.Add(rb);
            }
        }
        //为宝宝按钮添加属性
        Transform mTransform = transform.FindChild("Buttons/Babys");
        for (int i = 0; i < babys.Count; i++)
        {
            // An existing button named after the baby ID is reused, and a new one is made from the
            // prefab otherwise.
            Transform child = mTransform.FindChild(babys[i].role_baby_id.ToString());
            if (child == null)
            {
                GameObject g = (GameObject)Instantiate(prefab);
                child = g.transform;
                child.parent = mTransform;
                child.localPosition = Vector3.zero;
                child.localScale = Vector3.one;
                // Using the parent of Babys as the radio root puts the baby buttons and the
                // Character toggle in one exclusive group.
                child.GetComponent<UICheckbox>().radioButtonRoot = mTransform.parent;
                // Button messages are routed to this controller.
                child.GetComponent<UIButtonMessage>().target = gameObject;
            }
            child.gameObject.SetActive(true);
            // The name is the baby ID, which OnCheckClick reads back with int.Parse.
            child.name = babys[i].role_baby_id.ToString();
            CommonMethod.SetSprite(GameDataType.BabyHead, babys[i].baby_type_id, child.FindChild("Icon").GetComponent<UISprite>(), babys[i].baby_gradation);
            Base_Baby bb = Client.GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == babys[i].baby_type_id);
            BabyWorkController.SetQualityKuang(bb.baby_gradation, child.FindChild("Background").GetComponent<UISprite>());
        }

        // Turning sorting off keeps insertion order, so formation babies stay first.
        mTransform.GetComponent<UIGrid>().sorted = false;
        mTransform.GetComponent<UIGrid>().Reposition();
        // Dragging is enabled only when there are more than four buttons.
        mTransform.GetComponent<UIDraggablePanel>().enabled = babys.Count > 4 ? true : false;
    }

    /// <summary>
    /// 更新属性
    /// </summary>
    private void UpdateArrtibute(UILabel label, float hp, float atk, float def, float spd, float cri, float agl, float hit, float tgn)
    {
        // Text is appended, so callers clear the label first, and only stats above zero are
        // written. A line break follows every third stat written and spaces follow the rest.
        // Example: positive HP, attack, defence and speed give three entries, a newline, then
        // speed followed by spaces.
        int n = 0;
        const int maxs = 3;
        string whiteSpace = "       ";
        if (hp > 0)
        {
            n += 1;
            label.text += "生命+" + hp + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (atk > 0)
        {
            n += 1;
            label.text += "攻击+" + atk + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (def > 0)
        {
            n += 1;
            label.text += "防御+" + def + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (spd > 0)
        {
            n += 1;
            label.text += "速度+" + spd + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (cri > 0)
        {
            n += 1;
            label.text += "暴击+" + cri + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (agl > 0)
        {
            n += 1;
            label.text += "闪避+" + agl + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (hit > 0)
        {
            n += 1;
            label.text += "命中+" + hit + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
        if (tgn > 0)
        {
            n += 1;
            label.text += "韧性+" + tgn + (n % maxs == 0 && n != 0 ? "\n" : whiteSpace);
        }
    }

    private void OnChecekPlayer(bool mCheck)
    {
        // Only ticking the toggle acts, and unticking is ignored.
        if (mCheck)
        {
            RoleBabyID = 0;
        }
    }

    /// <summary>
    /// 点击宝宝
    /// </summary>
    private void OnCheckClick(GameObject go)
    {
        // The baby is found from the button name. The ID is only reassigned when it differs, which
        // avoids a redundant redraw.
        Role_Baby rb = RoleData.roleBabys.Where(c => c.role_baby_id == int.Parse(go.name)).FirstOrDefault();
        if (rb != null && RoleBabyID != rb.role_baby_id)
        {
            RoleBabyID = rb.role_baby_id;
        }
    }


    //夺宝按钮
    private void OnClickTreasure()
    {
        // The reply arrives in GetTreasureInfo, which passes it on to treasureController.
        Env.TheU3DClient.BeginInvokeServiceService((int)GPCommand.Role_GetTreasureInfo);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
