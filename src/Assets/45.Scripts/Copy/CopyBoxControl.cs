/*
 * Runs a card-flip reward screen that hands out two preset rewards. OnEnable copies the first two
 * entries of the shared static list, one for the ordinary cards and one for the VIP card, and
 * resets the claim counter. Card clicks and the random-flip button fill cards through ShowOneKa,
 * which picks a label by reward type and passes it to ShowWuPian or ShowHun; both of those then
 * call ShowKa for the icon and count. When the counter reaches 3, or the random-flip button is
 * used, CopyBoxEnd clears the static list and, two seconds later, asks the grid to leave the
 * building.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CopyBoxControl : MonoBehaviour {
    
    /// <summary>
    /// Must hold at least two rewards before this object is enabled; CopyBoxEnd sets it to null, so
    /// it has to be assigned again for every opening.
    /// </summary>
    public static List<GameServer.ShareModel.ItemValue> listItemValue;  //奖励信息
    public CopyGridControl grid;    //关卡格A
    public Material fmbj;           //翻面背景
    public Material zmbj;           //正面背景
    public Material vipfmbj;        //翻面VIP背景
    public Material vipzmbj;        //正面VIP背景
    /// <summary>
    /// Indices 0 to 3 are used as ordinary cards, 4 as the VIP card and 5 as the random-flip
    /// button's collider.
    /// </summary>
    public GameObject[] gos;   //格子
    private GameServer.ShareModel.ItemValue itemValue0;
    private GameServer.ShareModel.ItemValue itemValue1;

    /// <summary>
    /// An ordinary flip adds 1 for VIP roles or 3 otherwise, the VIP card adds 2, and reaching 3
    /// ends the screen; e.g. a VIP role flips card 2 (state 1) and then card 4 (state 3).
    /// </summary>
    private int state = 0;  // 0:未点击卡片; 1:领取一张卡片; 2:领取两张卡片

    /// <summary>
    /// Serializes ClickKa so one click's flip and counter update finish before another click's
    /// begin.
    /// </summary>
    private object locker_Click = new object();

    /// <summary>
    /// The rewards are cached here, so the null later set by CopyBoxEnd doesn't change what the
    /// cards show.
    /// </summary>
    private void OnEnable() {
        itemValue0 = listItemValue[0];
        itemValue1 = listItemValue[1];

        state = 0;
    }

    //随机打乱两张牌
    private void SJka() {
        List<GameServer.ShareModel.ItemValue> list = new List<GameServer.ShareModel.ItemValue>();
        while (listItemValue.Count > 0) {
            // Moves a random remaining entry into the new list; repeating this until the source is
            // empty shuffles all the entries.
            int index = Client.Env.Rnd.Next(listItemValue.Count);
            list.Add(listItemValue[index]);
            listItemValue.RemoveAt(index);
        }
        listItemValue = list;
    }

    //通过物品种类显示物品
    private void ShowOneKa(GameServer.ShareModel.ItemValue mItemValue, GameObject go) {
        // Codes 14001 and 14002 get fixed labels. Codes 15001, 15003 to 15010 and 15115 take names
        // from the equipment, item and antique tables, which must contain the reward's ID because
        // the name is read straight from the match. Code 15002 goes to ShowHun, and any other code
        // leaves the card unchanged.
        if (mItemValue.nType == 14001) {
            ShowWuPian(mItemValue, go, "金币");
        } else if (mItemValue.nType == 14002) {
            ShowWuPian(mItemValue, go, "元宝");
        } else if (mItemValue.nType == 15001) {
            string str = Client.GameFileData.BaseData.baseEquipments
                .FirstOrDefault(c => c.equip_type_id == mItemValue.nItemID).equip_name;
            ShowWuPian(mItemValue, go, str);
        } else if (mItemValue.nType == 15002) {
            ShowHun(mItemValue, go);
        } else if (mItemValue.nType >= 15003 && mItemValue.nType <= 15010) {
            string str = Client.GameFileData.BaseData.baseItems
                .FirstOrDefault(c => c.item_id == mItemValue.nItemID).item_name;
            ShowWuPian(mItemValue, go, str);
        } else if (mItemValue.nType == 15115) {
            string str = Client.GameFileData.BaseData.baseAntique
                .FirstOrDefault(c => c.antique_id == mItemValue.nItemID).antique_name;
            ShowWuPian(mItemValue, go, str);
        }
    }

    //遍历显示所有物品
    private void ShowAllKa() {
        // Uses the same type dispatch as ShowOneKa but pairs reward i with card i, so gos needs at
        // least as many entries as the list.
        int count = listItemValue.Count;
        for (int i = 0; i < count; i++) {
            if (listItemValue[i].nType == 14001) {
                ShowWuPian(listItemValue[i], gos[i], "金币");
            } else if (listItemValue[i].nType == 14002) {
                ShowWuPian(listItemValue[i], gos[i], "元宝");
            } else if (listItemValue[i].nType == 15001) {
                string str = Client.GameFileData.BaseData.baseEquipments
                    .FirstOrDefault(c => c.equip_type_id == listItemValue[i].nItemID).equip_name;
                ShowWuPian(listItemValue[i], gos[i], str);
            } else if (listItemValue[i].nType == 15002) {
                ShowHun(listItemValue[i], gos[i]);
            } else if (listItemValue[i].nType >= 15003 && listItemValue[i].nType <= 15010) {
                string str = Client.GameFileData.BaseData.baseItems
                    .FirstOrDefault(c => c.item_id == listItemValue[i].nItemID).item_name;
                ShowWuPian(listItemValue[i], gos[i], str);
            } else if (listItemValue[i].nType == 15115) {
                string str = Client.GameFileData.BaseData.baseAntique
                    .FirstOrDefault(c => c.antique_id == listItemValue[i].nItemID).antique_name;
                ShowWuPian(listItemValue[i], gos[i], str);
            }
        }
    }

    private void ShowKa(GameServer.ShareModel.ItemValue mItemValue, UISprite mIcon, UILabel mNum) {
        Client.CommonMethod.SetSprite((Client.GameDataType)mItemValue.nType, mItemValue.nItemID, mIcon);
        // The icon is resized only when SetSprite chose this one sprite name; other sprites keep
        // their current scale.
        if (mIcon.spriteName == "_0052_jinbi") {
            mIcon.transform.localScale = new Vector3(60, 60, 1);
        }

        // Appends to the label instead of replacing it, so callers must set the name first; e.g.
        // 金币 with a value of 500 gives "金币 X500".
        mNum.text += " X" + mItemValue.nValue;
    }

    private void ShowWuPian(GameServer.ShareModel.ItemValue mItemValue, GameObject go, string mStr) {
        UISprite icon = go.transform.FindChild("wu/Icon").GetComponent<UISprite>();
        UILabel num = go.transform.FindChild("Name").GetComponent<UILabel>();
        GameObject Hun = go.transform.FindChild("hun").gameObject;

        // Both display paths move the label to the same spot and set the "hun" child's visibility,
        // so a card shown as the other type is reset.
        num.transform.localPosition = new Vector3(-2, -57, -2);
        Hun.SetActive(false);

        num.text = mStr;

        ShowKa(mItemValue, icon, num);
    }

    private void ShowHun(GameServer.ShareModel.ItemValue mItemValue, GameObject go) {
        UISprite icon = go.transform.FindChild("wu/Icon").GetComponent<UISprite>();
        UILabel num = go.transform.FindChild("Name").GetComponent<UILabel>();
        GameObject Hun = go.transform.FindChild("hun").gameObject;

        num.transform.localPosition = new Vector3(-2, -57, -2);
        Hun.SetActive(true);

        // Halves whatever scale the icon has at this moment rather than setting a fixed size.
        icon.transform.localScale /= 2;

        // The name comes from baseItems even for type 15002, so the ID must exist there.
        num.text = Client.GameFileData.BaseData.baseItems
                    .FirstOrDefault(c => c.item_id == mItemValue.nItemID).item_name;

        ShowKa(mItemValue, icon, num);
    }

    //点击翻牌
    private void ClickKa(GameObject go) {
        lock (locker_Click) {
            // Only the card named "4" acts as the VIP card; it shows itemValue1 and opens only for
            // roles whose VIP level is above 0.
            if (go.name == "4") {   //4号牌为VIP牌
                //点击4号牌是VIP玩家
                if (Client.GameRoleData.RoleData.roleInfo.role_vip > 0) {
                    // Only the VIP card is locked here, so a VIP role can still flip one ordinary
                    // card afterward.
                    gos[4].collider.enabled = false;   //禁用玩家的点击

                    ShowOneKa(itemValue1, go);    //翻开4号牌

                    go.GetComponent<SimpleAnimationControl>().Play();

                    state += 2;                      //VIP玩家一次领取两张卡
                }
                else {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("VIP玩家才能领取");
                }
            } else {
                //禁用所有点击
                gos[0].collider.enabled = false;
                gos[1].collider.enabled = false;
                gos[2].collider.enabled = false;
                gos[3].collider.enabled = false;

                ShowOneKa(itemValue0, go);    //翻开1-4号牌

                go.GetComponent<SimpleAnimationControl>().Play();

                //非VIP玩家一次领取一张物品
                if (Client.GameRoleData.RoleData.roleInfo.role_vip > 0) {
                    state += 1;

                } else {
                    // Adding 3 ends the screen at once for non-VIP roles, since they cannot claim
                    // the VIP card.
                    state += 3;
                }
            }

            //领取完所有卡后结束状态并关闭关卡宝箱画面。
            if (state == 3) {
                gos[5].collider.enabled = false;

                StartCoroutine(CopyBoxEnd(2));
            }
        }

    }
    //设置翻面图片
    private void SXka(GameObject go) {

        // For the back face the VIP card gets its own material, and bj0 is turned 180 degrees on
        // Y; XSKB puts the front material back with zero rotation.
        if (go.name == "4") {
            //设置翻面的VIP图片
            go.transform.FindChild("bj0").GetComponent<UITexture>().material = vipfmbj;
        } else {//设置翻面的普通图片
            go.transform.FindChild("bj0").GetComponent<UITexture>().material = fmbj;
        }
        go.transform.FindChild("bj0").localEulerAngles = new Vector3(0, 180, 0);
    }

    //设置正面图片
    private void XSKB(GameObject go) {

        if (go.name == "4") { //设置正面的VIP图片
            go.transform.FindChild("bj0").GetComponent<UITexture>().material = vipzmbj;
        } else { //设置正面的普通图片
            go.transform.FindChild("bj0").GetComponent<UITexture>().material = zmbj;
        }
        go.transform.FindChild("bj0").localEulerAngles = new Vector3(0, 0, 0);
    }

    //点击随机翻牌按钮
    private void ClickBtn1() {
        //禁用所有点击
        gos[0].collider.enabled = false;
        gos[1].collider.enabled = false;
        gos[2].collider.enabled = false;
        gos[3].collider.enabled = false;
        gos[4].collider.enabled = false;

        //显示物品
        if (Client.GameRoleData.RoleData.roleInfo.role_vip > 0) {
            // Reveals whatever the counter says is still unclaimed: state 0 shows both rewards, 1
            // means an ordinary card was taken so only the VIP card flips, and 2 means the VIP
            // card was taken so only card 0 flips.
            if (state == 0) {
                ShowOneKa(itemValue0, gos[0]);
                gos[0].GetComponent<SimpleAnimationControl>().Play();

                ShowOneKa(itemValue1, gos[4]);
                gos[4].GetComponent<SimpleAnimationControl>().Play();
            } else if (state == 1) {
                ShowOneKa(itemValue1, gos[4]);
                gos[4].GetComponent<SimpleAnimationControl>().Play();
            } else if (state == 2) {
                ShowOneKa(itemValue0, gos[0]);
                gos[0].GetComponent<SimpleAnimationControl>().Play();
            }
        } else {
            // Non-VIP roles get only itemValue0 on card 0; the VIP card stays closed.
            ShowOneKa(itemValue0, gos[0]);
            gos[0].GetComponent<SimpleAnimationControl>().Play();
        }

        //禁用翻牌按钮的点击
        gos[5].collider.enabled = false;

        // Unlike ClickKa, this path ends the screen whatever the counter holds.
        StartCoroutine(CopyBoxEnd(2));
    }

    //点击跳过按钮
    private void ClickBtn2(GameObject go) {
        //禁用翻牌按钮的点击
        go.collider.enabled = false;
    }


    //停止宝箱状态
    IEnumerator CopyBoxEnd(float mTime) {
        // The list is cleared before the wait, so it is already null during the delay before
        // LeaveBuild runs.
        listItemValue = null;
        yield return new WaitForSeconds(mTime);
        grid.LeaveBuild();
    }
}
